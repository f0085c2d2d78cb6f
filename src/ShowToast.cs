using UnityEngine;

/// <summary>
/// Shows an Android toast. A toast must be made on the activity's UI thread, so the text is kept
/// and the toast is made in a runnable that runOnUiThread runs.
/// </summary>
public class ShowToast : MonoBehaviour {

	string toastString;
	AndroidJavaObject currentActivity;

	public void showToastOnUiThread(string toastString){
		AndroidJavaClass UnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = UnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		this.toastString = toastString;
		currentActivity.Call ("runOnUiThread", new AndroidJavaRunnable (showToast));
	}

	void showToast(){
		AndroidJavaObject context = currentActivity.Call<AndroidJavaObject> ("getApplicationContext");
		AndroidJavaClass Toast = new AndroidJavaClass ("android.widget.Toast");
		AndroidJavaObject javaString = new AndroidJavaObject ("java.lang.String", toastString);
		AndroidJavaObject toast = Toast.CallStatic<AndroidJavaObject> ("makeText", context, javaString, Toast.GetStatic<int> ("LENGTH_SHORT"));
		toast.Call ("show");
	}
}
