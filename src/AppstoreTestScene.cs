using UnityEngine;

public class AppstoreTestScene : MonoBehaviour {
	
	public string m_appID_IOS = "YOUR_IOS_APP_ID";
	public string m_appID_Android = "YOUR_ANDROID_APP_ID";
	
	/// <summary>
	/// Only "ViewApp" is handled. Outside the editor it opens the Android ID on every platform; in
	/// the editor it only logs.
	/// </summary>
	public void OnButtonClick( string buttonName ) {
		//--------------------------------------------------------------------------------
		// VIEW APP IN STORE
		//--------------------------------------------------------------------------------
		if (buttonName == "ViewApp") {
			
			if (!Application.isEditor) {
			
				// view an app
				Singleton<AppstoreHandler>.Instance.openAppInStore( m_appID_Android );
			}
			else {
				Debug.Log( "AppstoreTestScene:: Cannot view app in Editor." );
			}
		}
	}
}
