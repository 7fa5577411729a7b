/*
 * Coroutines that load a player image, first from a file in the temporary cache folder and
 * otherwise from Config.PlayerPhotosURL. A successful download is written to that cache file for
 * the next call. One overload puts the result on a UITexture and shows or hides it. The other
 * overload calls a callback once with the texture, or with null on failure. These are plain static
 * enumerators, so the caller has to run them with StartCoroutine.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ImageLoader {
    public static IEnumerator Load(string imageName, UITexture target)
    {
        // This should be server location.
        string url = Config.PlayerPhotosURL + imageName;

        // This is the local path on device.
        string localPath = Path.Combine(Application.temporaryCachePath, imageName);
		
		Debug.Log("Trying to load from local file: " + localPath);

		// Attempt to load local copy.
		WWW localWww = new WWW( "file://" + localPath);
        yield return localWww;

        if (localWww.error == null)
		{
            Debug.Log("Loaded from local path: " + localPath);
			
			if(target != null){
				target.mainTexture = localWww.texture;
				target.gameObject.SetActive(true);
			}
        }
        else
        {
            Debug.Log(imageName + " not found in cache, loading from " + url);
            // Cache didn't have it - load if from network.
            WWW www = new WWW(url);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Successfully loaded picture from " + url);
				
                if (target != null)
                {
                    target.mainTexture = www.texture;
                    target.gameObject.SetActive(true);
                }
				
                // And then store for next time.
				Debug.Log("Storing picture locally as " + localPath);
                // The downloaded bytes are saved unchanged, so the next Load of the same imageName
                // takes the local branch. Here, the texture has already been shown before the
                // write.
                File.WriteAllBytes(localPath, www.bytes);
				
				if(File.Exists(localPath)){
					Debug.Log("File is in cache now");
				}
				
            }
            else
            {
                Debug.Log("Could not load picture.  Showing default.");

                if (target != null)
                {
                    // On a failed download the target is hidden rather than left with a stale
                    // texture.
                    target.gameObject.SetActive(false);
                }
            }
            www.Dispose();
        }
        localWww.Dispose();
		
		
    }	
	
	
    public static IEnumerator Load(string imageName, System.Action<Texture2D , string> LoadCallback)
	{
		

		// This should be server location.
		string url = Config.PlayerPhotosURL + imageName;
		
		// This is the local path on device.
		string localPath = Path.Combine(Application.temporaryCachePath, imageName);
		
		Debug.Log("Trying to load from local file: " + localPath);
		
		// Attempt to load local copy.
		WWW localWww = new WWW( "file://" + localPath);
		yield return localWww;

		
		if (localWww.error == null)
		{
			Debug.Log("Loaded from local path: " + localPath);
			
			if(LoadCallback != null ){
			    LoadCallback( localWww.texture , imageName);
				// Clearing the local parameter means the callback can fire at most once per run.
				LoadCallback = null;
			}
		}
		else
		{
			Debug.Log(imageName + " not found in cache, loading from " + url);
			// Cache didn't have it - load if from network.
			WWW www = new WWW(url);
			yield return www;
			
				
			if (string.IsNullOrEmpty(www.error))
			{
				// And then store for next time.
				Debug.Log("Storing picture locally as " + localPath);
				// In this overload the cache write happens before the callback, so the file
				// already exists when the callback runs.
				File.WriteAllBytes(localPath, www.bytes);
				
				if(File.Exists(localPath)){
					Debug.Log("File is in cache now");
				}
				
				if(LoadCallback != null ){
					LoadCallback( www.texture , imageName);
					LoadCallback = null;
				}
				
			}
			else
			{
				Debug.Log("Could not load picture.  Showing default.");
				
				if(LoadCallback != null){
					// A null texture tells the callback that both the cache read and the download
					// failed. imageName identifies which request it was.
					LoadCallback( null , imageName );
					LoadCallback = null;
				}
			}
			www.Dispose();
		}
		localWww.Dispose();
		
		
	}
	
	
    public class ImageInfo {
        public string imageName;
        public UITexture target;
    }	
	
    public static IEnumerator LoadPlayerImage(PlayerData player, UITexture target)
    {
		// Returns the enumerator without starting it. The caller must start it as a coroutine.
		return Load(player.ImageName(), target);
    }
	
	public static IEnumerator LoadPlayerImage(PlayerData player,  System.Action<Texture2D,string> LoadCallback )
	{
		return Load(player.ImageName(), LoadCallback);	
	}
	

}
