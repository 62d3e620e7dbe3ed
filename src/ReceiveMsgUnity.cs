/*
 * Holds the player photo state: it stores status strings passed in from a native plugin and turns
 * a saved image file into a sprite on playerImage. The latest Awake sets the static Instance, and
 * CurrentImageStatusGetter exposes whichever status or path arrived last.
 */
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class ReceiveMsgUnity : MonoBehaviour {

	public static ReceiveMsgUnity Instance;
	// Get the player image 
	public Image playerImage;

	string currentImageStatus;
	Texture2D texture2D;

	void Awake()
	{
		Instance = this;
	}

	public void ImageSavedStatusToCameraRoll(string imageStatus)
	{
		currentImageStatus = imageStatus;
	}

	public void ImageSavedStatusToSpecificAlbum(string imageStatus)
	{
		currentImageStatus = imageStatus;
	}

	public void ImageSavedStatus(string imagePath) // imagePath being sent from plugin
	{
		texture2D = new Texture2D(200, 200);
		currentImageStatus = imagePath;
		// The incoming path is kept only as the status; the file actually read is always Test.jpg
		// under persistentDataPath. LoadImage replaces the 200×200 placeholder size with the
		// image's own dimensions.
		imagePath = Application.persistentDataPath + "/Test.jpg";
		
		byte[] imageBytes = File.Exists(imagePath) ? File.ReadAllBytes(imagePath) : null;

		if (imageBytes == null)
		{
			currentImageStatus = "Please Try Again To Laod Image";
			return;
		}
		texture2D.LoadImage(imageBytes);

		Sprite playerSprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
		playerImage.sprite = playerSprite;
	}

	public string CurrentImageStatusGetter()
	{
		return currentImageStatus;
	}
}
