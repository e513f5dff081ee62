// Stand-in for the minimap asset's item (not its code): there is no map to draw here, so DestroyItem takes the
// item off the map by removing the component.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
	public void DestroyItem (bool immediate)
	{
		Debug.Log ("MiniMap: " + gameObject.name + " taken off the map");
		Destroy (this);
	}
}
