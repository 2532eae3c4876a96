// Stand-in for the ad plugin (not on these machines): no ads are fetched or drawn. Each call is a
// log line naming the ad id.
using UnityEngine;

public static class AMoAdUnityPlugin
{
	public enum HorizontalAlign { Center }
	public enum VerticalAlign { Bottom }
	public enum AdjustMode { Fixed }
	public enum RotateTransition { None }
	public enum ClickTransition { None }
	public enum AndroidRotateTransition { Rotate }
	public enum AndroidClickTransition { None }

	public static void Register(string sid, HorizontalAlign horizontalAlign, VerticalAlign verticalAlign,
		AdjustMode adjustMode, RotateTransition rotateTransition, ClickTransition clickTransition,
		string imageName, int x, int y, AndroidRotateTransition androidRotateTransition,
		AndroidClickTransition androidClickTransition, int timeoutMillis)
	{
		Debug.Log("Ad " + sid + ": registered");
	}

	public static void Unregister(string sid) { Debug.Log("Ad " + sid + ": unregistered"); }
	public static void Show(string sid) { Debug.Log("Ad " + sid + ": shown"); }
	public static void Hide(string sid) { Debug.Log("Ad " + sid + ": hidden"); }
}
