/*
 * Shows a three-tile panel promoting other apps. Awake binds each tile to a fixed store id and
 * sets its labels in one of two languages, then starts a loop that downloads a JSON ranking every
 * timeToRefresh seconds while the device is online. dataFromJSon turns the entries for the current
 * language into Link objects, dropping apps already installed or lacking an Android id. ChooseRate
 * then draws three distinct indices, weighted by rank, into app1 to app3. downloadTextures fetches
 * each chosen icon, fills the tiles, and only then rebinds the buttons from the fixed ids to the
 * picked entries.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CrossPromotion : MonoBehaviour
{
	
	/// <summary>
	/// Weighted pool built by ChooseRate: each element is an index into links, repeated once per
	/// unit of weight.
	/// </summary>
	private List<int> ranks;
	/// <summary>
	/// Index into links of the app on tile 0; app2 and app3 hold tiles 1 and 2. ChooseRate sets
	/// them, and downloadTextures and the press handlers read them.
	/// </summary>
	private int app1;
	
	private Text txtSylavikOtherApps;
	List<Link> links;
	/// <summary>
	/// Seconds between refresh attempts: 3 * 60 = 180.
	/// </summary>
	float timeToRefresh = 3 * 60;
	string myLink = "www.sylavik.example/Carousel/ranking.json";
	/// <summary>
	/// Top-level JSON key that entries are read from; Awake sets it to "FR" or "EN".
	/// </summary>
	string language = "EN";

	int app2 = 1;
	int app3 = 2;

	/// <summary>
	/// Raw response text from the last fetch, parsed by dataFromJSon.
	/// </summary>
	string values = string.Empty;

	private void Awake()
	{
		// Each tile and its inner child button share one handler, so tapping either opens the same
		// store page. These fixed defaults stay bound until downloadTextures rebinds them.
		transform.GetChild( 0 ).GetComponent<Button>().onClick.AddListener( pressLeftDefault );
		transform.GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressCenterDefault );
		transform.GetChild( 2 ).GetComponent<Button>().onClick.AddListener( pressRightDefault );
		transform.GetChild( 0 ).GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressLeftDefault );
		transform.GetChild( 1 ).GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressCenterDefault );
		transform.GetChild( 2 ).GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressRightDefault );
		txtSylavikOtherApps = transform.Find( "txt_otherApps" ).GetComponent<Text>();

		ranks = new List<int>();
		// A French system language selects French labels and the "FR" section; any other language
		// falls back to English.
		if( Application.systemLanguage == SystemLanguage.French )
		{
			txtSylavikOtherApps.text = "LES APPS SYLAVIK";
			transform.GetChild( 0 ).GetChild( 1 ).GetChild( 0 ).GetComponent<Text>().text = "GRATUIT";
			transform.GetChild( 1 ).GetChild( 1 ).GetChild( 0 ).GetComponent<Text>().text = "GRATUIT";
			transform.GetChild( 2 ).GetChild( 1 ).GetChild( 0 ).GetComponent<Text>().text = "GRATUIT";
			language = "FR";
		}
		else
		{
			txtSylavikOtherApps.text = "SYLAVIK'S OTHER APPS";
			transform.GetChild( 0 ).GetChild( 1 ).GetChild( 0 ).GetComponent<Text>().text = "FREE";
			transform.GetChild( 1 ).GetChild( 1 ).GetChild( 0 ).GetComponent<Text>().text = "FREE";
			transform.GetChild( 2 ).GetChild( 1 ).GetChild( 0 ).GetComponent<Text>().text = "FREE";
			language = "EN";
		}
		// Started by name. The coroutine restarts itself the same way, so this one call keeps the
		// refresh loop running for the life of the component.
		StartCoroutine( "checkForInternetEvery5Seconds" );
	}

	/// <summary>
 	/// retrieve Json Data
 	/// </summary>
	private IEnumerator GetjSonData()
	{

		// Get the data
		WWW product_get = new WWW( myLink );
		// Polls each frame until the request finishes or reports an error; in either case the text
		// is stored and parsed next.
		while( !product_get.isDone && product_get.error == null )
		{
			print( "Is done: " + product_get.isDone );
			print( "Error1: " + product_get.error );
			yield return null;
		}
		print( "Error2: " + product_get.error );
		values = product_get.text;

		// dataFromJSon reads values, so the assignment above must come first.
		dataFromJSon();
	}

		 
	/// <summary>
 	/// retrienve the content of the json file
 	/// </summary>
	public void dataFromJSon()
	{
		print( "Get the data" );
		// Rebuilt on every parse, so indices from an earlier round refer to the new list once
		// ChooseRate runs again.
		links = new List<Link>();

		JsonData mJSObj = JsonMapper.ToObject( values );
		// Being offline at parse time hides only the first tile; the other tiles keep whatever
		// they showed.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			transform.GetChild( 0 ).gameObject.SetActive( false );
		}
		else
		{
			// Each entry must carry every key read below, and "rank" must hold an integer string
			// because int.Parse is applied to it.
			for( int i = 0; i < mJSObj[ language ].Count; i++ )
			{
				Link link = new Link();
				link.Name = mJSObj[ language ][ i ][ "name" ].ToString();
				link.Rank = int.Parse( mJSObj[ language ][ i ][ "rank" ].ToString() );
				link.BundelIdA = mJSObj[ language ][ i ][ "bundleIdA" ].ToString();
				link.BundleIdI = mJSObj[ language ][ i ][ "bundleIdI" ].ToString();
				link.ProductId = mJSObj[ language ][ i ][ "productId" ].ToString();
				link.IconiOS = mJSObj[ language ][ i ][ "iconiOS" ].ToString();
				link.IconAndroid = mJSObj[ language ][ i ][ "iconAndroid" ].ToString();
				link.DownloadiOS = mJSObj[ language ][ i ][ "downloadiOS" ].ToString();
				link.DownloadMac = mJSObj[ language ][ i ][ "mac" ].ToString();
				link.DownloadWindows = mJSObj[ language ][ i ][ "windows" ].ToString();
				link.DownloadSteam = mJSObj[ language ][ i ][ "steam" ].ToString();
				link.DownloadPlayOnline = mJSObj[ language ][ i ][ "playonline" ].ToString();
				link.DownloadGamesroom = mJSObj[ language ][ i ][ "gamesroom" ].ToString();
				link.Points = mJSObj[ language ][ i ][ "points" ].ToString();

				// Apps already installed on the device are skipped, as are entries whose Android
				// id is empty or the literal text "null"; only the rest can be shown or opened.
				if( _CheckIfAppInstalled( link.BundelIdA ) )
				{
				}
				else
				{
					if( !link.BundelIdA.Equals( string.Empty ) && !link.BundelIdA.Equals( "null" ) )
					{
						links.Add( link );
					}
				}
			}

			print( "z" );
			// The weighted pick and the icon download run only when more than three apps remain
			// after filtering and at least three of them can be drawn (rank not 0, at most 5).
			// Otherwise the whole panel is hidden.
			if( links.Count > 3 && links.FindAll( link => link.Rank != 0 && link.Rank <= 5 ).Count >= 3 )
			{
				print( "a" );
				// ChooseRate must run before downloadTextures, because the coroutine reads app1 to
				// app3 to choose icons. The check above guarantees at least three drawable links,
				// which the repeat-until-distinct loops in ChooseRate need in order to finish.
				ChooseRate();
				StartCoroutine( "downloadTextures" );
			}
			else
			{
				gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
 	/// retrienve the icone + text of the app
 	/// </summary>
	private IEnumerator downloadTextures()
	{
		// Tiles are filled in order 0, 1, 2, and each waits for its icon download before the next
		// one starts.
		Link link = null;
		for( int i = 0; i < 3; i++ )
		{
			WWW www = null;
			if( i == 0 )
			{
				link = links[ app1 ];
			}
			if( i == 1 )
			{
				link = links[ app2 ];
			}
			if( i == 2 )
			{
				link = links[ app3 ];
			}
			// Only the Android icon name is used to build the icon address.
			www = new WWW( "http://www.sylavik.example/Carousel/icons/" + link.IconAndroid );			
			yield return www;

			// A zero pivot puts the sprite's origin at its bottom-left corner; the rect covers the
			// whole downloaded texture.
			transform.GetChild( i ).GetComponent<Image>().sprite = Sprite.Create( www.texture, new Rect( 0, 0, www.texture.width, www.texture.height ), Vector2.zero );
			transform.GetChild( i ).GetChild( 0 ).GetComponent<Text>().text = link.Name;

		}

		// Listeners are swapped only after all three tiles show their picked app, so a tap during
		// the downloads still opens a default id. Removing them first prevents handlers from
		// piling up across refreshes.
		transform.GetChild( 0 ).GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild( 1 ).GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild( 2 ).GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild( 0 ).GetChild( 1 ).GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild( 1 ).GetChild( 1 ).GetComponent<Button>().onClick.RemoveAllListeners();
		transform.GetChild( 2 ).GetChild( 1 ).GetComponent<Button>().onClick.RemoveAllListeners();

		transform.GetChild( 0 ).GetComponent<Button>().onClick.AddListener( pressLeft );
		transform.GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressCenter );
		transform.GetChild( 2 ).GetComponent<Button>().onClick.AddListener( pressRight );
		transform.GetChild( 0 ).GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressLeft );
		transform.GetChild( 1 ).GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressCenter );
		transform.GetChild( 2 ).GetChild( 1 ).GetComponent<Button>().onClick.AddListener( pressRight );
		yield return null;
	}

	public void pressLeft()
	{
		// Reads links when pressed, so it opens whichever app the latest ChooseRate assigned to
		// this slot.
		Singleton<AppstoreHandler>.Instance.openAppInStore( links[ app1 ].BundelIdA );
	}

	public void pressCenter()
	{
		Singleton<AppstoreHandler>.Instance.openAppInStore( links[ app2 ].BundelIdA );
	}

	public void pressRight()
	{
		Singleton<AppstoreHandler>.Instance.openAppInStore( links[ app3 ].BundelIdA );
	}

	public void pressRightDefault()
	{
		// Fixed fallback ids are bound in Awake and used until the first icon download completes.
		Singleton<AppstoreHandler>.Instance.openAppInStore( "com.sylavik.drinkie" );
	}

	public void pressCenterDefault()
	{
		Singleton<AppstoreHandler>.Instance.openAppInStore( "com.sylavik.freecell" );
	}

	public void pressLeftDefault()
	{
		Singleton<AppstoreHandler>.Instance.openAppInStore( "com.sylavik.battleship" );
	}

	/// <summary>
 	/// Refreshes the data periodically while internet is available
 	/// </summary>
	private IEnumerator checkForInternetEvery5Seconds()
	{
		// Fetches only when reachable. The wait and restart happen either way, so an offline
		// device checks again after timeToRefresh.
		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			print( "I have internet" );
			StartCoroutine( GetjSonData() );
		}

		yield return new WaitForSeconds( timeToRefresh );
		// Starting a fresh instance after the wait, rather than looping inside this one, is how
		// the refresh repeats.
		StartCoroutine( "checkForInternetEvery5Seconds" );
	}

	/// <summary>
 	/// Choose which app should appear
 	/// </summary>
	private void ChooseRate()
	{
		// Tracks each link's position so that the pool stores indices rather than Link objects.
		int indexArray = 0;
		ranks = new List<int>();

		if( links.Count >= 3 )
		{
			foreach( Link link in links )
			{
				// A rank r from 1 to 5 gets 6 - r copies, so rank 1 is drawn most often. Example:
				// ranks 1, 3 and 0 at indices 0, 1 and 2 give the pool 0,0,0,0,0,1,1,1, and index
				// 2 never appears.
				for( int i = 0; i < ( 5 - link.Rank + 1 ); i++ )
				{
					if( link.Rank != 0 )
					{
						ranks.Add( indexArray );
					}
				}
				indexArray++;
			}
		}

		//if we have more than 3 app
		if( links.Count >= 3 )
		{
			// Draws repeat until each slot holds a different index. This ends only because
			// dataFromJSon calls this method after confirming at least three links with a drawable
			// rank.
			app1 = ranks[ UnityEngine.Random.Range( 0, ranks.Count ) ];

			do
			{
				app2 = ranks[ UnityEngine.Random.Range( 0, ranks.Count ) ];
			}
			while( app1 == app2 );

			do
			{
				app3 = ranks[ UnityEngine.Random.Range( 0, ranks.Count ) ];
			}
			while( app1 == app3 || app2 == app3 );
		}

		//if we only have 2 app 
		if( links.Count == 2 )
		{
			app1 = ranks[ 0 ];
			app2 = ranks[ 1 ];
		}

		//if we only have 1 app 
		if( links.Count == 1 )
		{
			app1 = ranks[ 0 ];
		}
	}




	/// <summary> 
	/// Android: Check if application is installed locally by id. 
	/// </summary> 
	/// <param name="appId"> 
	/// The id of the application as specified in AndroidManifest.xml. 
	/// </param> 
	/// <returns> 
	/// True if the application is installed locally, otherwise false. 
	/// </returns> 
	public bool _CheckIfAppInstalled( string appId )
	{
		// retrieve an android java class 
		AndroidJavaClass activityClass = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );

		// retrieve a static attribute of that class, current activity 
		AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>( "currentActivity" );

		// retrieve package manager 
		AndroidJavaObject packManager = activityObject.Call<AndroidJavaObject>( "getPackageManager" );

		// attempt to retrieve a launch intent for checking if the app is installed _and_ can be launched 
		AndroidJavaObject launchIntent = null;

		try
		{
			// getLaunchIntentForPackage will return a valid object only if app is found and can be launched 
			launchIntent = packManager.Call<AndroidJavaObject>( "getLaunchIntentForPackage", appId );
		}
		catch( System.Exception )
		{
			// If the app is missing, Unity seems to throw "java.lang.RuntimeException"  
			// but I'm catching just any exception here 
		}

		// will be null if the package has not been installed to the device 
		if( launchIntent == null )
		{
			return false;
		}

		return true;
	}


	public void _likeButton()
	{
		// Opens the page in the native app when its package is installed, and otherwise in the
		// browser.
		if( checkPackageAppIsPresent( "com.facebook.katana" ) )
		{
			Application.OpenURL( "fb://page/FACEBOOK_PAGE_ID" );
		}
		else
		{
			Application.OpenURL( "https://www.facebook.com/sylavik" );
		}
	}


	public void _tweetButton()
	{
		float startTime = Time.timeSinceLevelLoad;
		Application.OpenURL( "twitter://user?user_id=TWITTER_USER_ID" );
		if( ( Time.timeSinceLevelLoad - startTime ) <= 1 ) // app not installed
		{
			Application.OpenURL( "https://www.twitter.com/sylavik" );
		}
	}

	private bool checkPackageAppIsPresent( string package )
	{
		// Walks the full installed-package list over JNI and returns true on the first exact name
		// match. It returns false when nothing matches, including when the list is empty.
		AndroidJavaClass up = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
		AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>( "currentActivity" );
		AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>( "getPackageManager" );
		AndroidJavaObject appList = packageManager.Call<AndroidJavaObject>( "getInstalledPackages", 0 );

		int num = appList.Call<int>( "size" );
		for( int i = 0; i < num; i++ )
		{
			AndroidJavaObject cur_app = appList.Call<AndroidJavaObject>( "get", i );
			string packageName = cur_app.Get<string>( "packageName" );

			if( packageName.CompareTo( package ) == 0 )
			{
				return true;
			}
		}
		return false;
	}
}

/// <summary>
/// One entry of the ranking feed. Every string defaults to empty and the rank to 0, so a rank left
/// unset keeps the entry out of ChooseRate's pool.
/// </summary>
public class Link
{
	int rank;

	string name = string.Empty;
	string description = string.Empty;

	string bundelIdA = string.Empty; //appstore
	string bundleIdI = string.Empty; //itunes
	string productId = string.Empty; // ios

	string iconiOS = string.Empty;
	string iconAndroid = string.Empty;
	string downloadiOS = string.Empty;
	string downloadAndroid = string.Empty;

	string downloadMac = string.Empty;
	string downloadWindows = string.Empty;
	string downloadSteam = string.Empty;
	string downloadGamesroom = string.Empty;
	string downloadPlayOnline = string.Empty;

	string points = string.Empty;


	public string Name
	{
		get{ return name; }
		set{ name = value; } 
	}

	/// <summary>
	/// Weight used by ChooseRate: 1 to 5, where a lower value is drawn more often; 0 excludes the
	/// entry.
	/// </summary>
	public int Rank
	{
		get
		{
			return rank;
		}
		set
		{
			rank = value;
		}
	}

	public string Description
	{
		get
		{
			return description;
		}
		set
		{
			description = value;
		}
	}

	/// <summary>
	/// Android package id, used to test whether the app is installed, to filter out empty entries
	/// and to open the store page.
	/// </summary>
	public string BundelIdA
	{
		get
		{
			return bundelIdA;
		}
		set
		{
			bundelIdA = value;
		}
	}

	public string BundleIdI
	{
		get
		{
			return bundleIdI;
		}
		set
		{
			bundleIdI = value;
		}
	}

	public string ProductId
	{
		get
		{
			return productId;
		}
		set
		{
			productId = value;
		}
	}

	public string IconiOS
	{
		get
		{
			return iconiOS;
		}
		set
		{
			iconiOS = value;
		}
	}

	public string IconAndroid
	{
		get
		{
			return iconAndroid;
		}
		set
		{
			iconAndroid = value;
		}
	}

	public string DownloadiOS
	{
		get
		{
			return downloadiOS;
		}
		set
		{
			downloadiOS = value;
		}
	}

	public string DownloadAndroid
	{
		get
		{
			return downloadAndroid;
		}
		set
		{
			downloadAndroid = value;
		}
	}

	public string Points
	{
		get
		{
			return points;
		}
		set
		{
			points = value;
		}
	}

	public string DownloadMac
	{
		get
		{
			return downloadMac;
		}
		set
		{
			downloadMac = value;
		}
	}

	public string DownloadWindows
	{
		get
		{
			return downloadWindows;
		}
		set
		{
			downloadWindows = value;
		}
	}

	public string DownloadSteam
	{
		get
		{
			return downloadSteam;
		}
		set
		{
			downloadSteam = value;
		}
	}

	public string DownloadGamesroom
	{
		get
		{
			return downloadGamesroom;
		}
		set
		{
			downloadGamesroom = value;
		}
	}

	public string DownloadPlayOnline
	{
		get
		{
			return downloadPlayOnline;
		}
		set
		{
			downloadPlayOnline = value;
		}
	}
}
