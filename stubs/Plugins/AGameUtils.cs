// Stand-in for the maker's utility class (not its code): the feedback mail opens a mailto: link.
using UnityEngine;

public static class AGameUtils
{
	public static void SendFeedbackMail ()
	{
		Application.OpenURL ("mailto:?subject=Feedback");
	}
}
