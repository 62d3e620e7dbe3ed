using UnityEngine;

public class AppstoreTestScene : MonoBehaviour {
	
	public string m_appID_IOS = "YOUR_IOS_APP_ID";
	public string m_appID_Android = "YOUR_ANDROID_APP_ID";
	
	/// <summary>
	/// Only "ViewApp" is handled. Outside the editor it opens the iOS ID on iOS and the Android ID
	/// elsewhere; in the editor it only logs.
	/// </summary>
	public void OnButtonClick( string buttonName ) {
		//--------------------------------------------------------------------------------
		// VIEW APP IN STORE
		//--------------------------------------------------------------------------------
		if (buttonName == "ViewApp") {
			
			if (!Application.isEditor) {
			
				// view an app
#if UNITY_IOS
				Singleton<AppstoreHandler>.Instance.openAppInStore( m_appID_IOS );
#else
				Singleton<AppstoreHandler>.Instance.openAppInStore( m_appID_Android );
#endif
			}
			else {
				Debug.Log( "AppstoreTestScene:: Cannot view app in Editor." );
			}
		}
	}
}
