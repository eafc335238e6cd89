/*
 * Loads remote images onto UITexture or Material targets, with files cached under the persistent
 * data path. A setTextureAsync call records its target under the URL in mPending and queues the
 * URL in mArray. A nonempty file already on disk makes the entry ready at once; otherwise a
 * background thread downloads and writes the file, then marks the entry ready. Update runs on the
 * main thread and, every interval seconds, picks the first ready entry. It loads that file through
 * WWW, applies the texture to every target waiting on that URL and drops the entry. Only one file
 * load runs at a time.
 */
using UnityEngine;
using System.Globalization;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using System.Security.Cryptography;
using System.IO;

public class ResourcesManager : MonoBehaviour {
	
	/// <summary>
	/// Set in Start or lazily by setTextureAsync; the download thread reads it to build file paths.
	/// </summary>
	public static string mPath = null;
	
	/// <summary>
	/// Seconds between scans of mArray while no load is running.
	/// </summary>
	private static float interval = 0.5f;
	/// <summary>
	/// Holds all targets waiting on one URL: type 0 means UITexture and 1 means Material; ready
	/// means path names a file that can be loaded.
	/// </summary>
	private class PendingTexture
	{
		public bool ready = false;
		public int type = 0;
		public string path;
		public ArrayList texture = new ArrayList();
	};
	
	private static Hashtable mPending = new Hashtable();
	/// <summary>
	/// Each setTextureAsync call appends its URL, so one URL can appear more than once; Update
	/// scans in this order.
	/// </summary>
	private static ArrayList mArray = new ArrayList();
	
	private static float nextUpdate = 0;
	private static string mUrl;
	private WWW www = null;
	private PendingTexture currentTexture;
	private string currentKey;

	private static string filenameFromPath(string url)
	{
		string[] split = url.Split('/');
		return split[Mathf.Max(0, split.Length-1)];
	}

	// Use this for initialization
	void Start () {
		nextUpdate = 0;
		mPath = Application.persistentDataPath;
	}

	public static void runAsyncDownload(string url)
	{
		Thread downloading = new Thread(start);
		downloading.Start(url);
	}
	
	public static int pendingRequestCount()
	{
		return mPending.Count;
	}

	/// <summary>
	/// Reads two hex digits per channel after an optional '#': "#FF8000" gives r=255, g=128, b=0
	/// with full alpha. Null or strings shorter than six characters give white.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		if(hex == null || hex.Length < 6)
			return Color.white;
		int offset = hex.Contains("#")?1:0;
		byte r = byte.Parse(hex.Substring(offset+0, 2), NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(offset+2, 2), NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(offset+4, 2), NumberStyles.HexNumber);
		return new Color32(r, g, b, 255);
	}
	
	
	
	public static void setTextureAsync(UITexture texture, string url)
	{
		if(mPath == null)
			mPath = Application.persistentDataPath;
		bool addToArray = true;
		
		mArray.Add(url);
		PendingTexture pending = new PendingTexture();
		pending.texture.Add (texture);
		
		// A cached file counts only if it exists and is nonempty.
		if(File.Exists(mPath+"/"+filenameFromPath(url)) && new FileInfo(mPath+"/"+filenameFromPath(url)).Length > 0)
		{
			pending.path = mPath+"/"+filenameFromPath(url);
			pending.ready = true;
		}
		// When the URL is already pending, the target joins the existing entry, the new
		// PendingTexture is dropped and no second download starts.
		if(! mPending.ContainsKey(url)) mPending.Add (url, pending);
		else 
		{
			PendingTexture p = mPending[url] as PendingTexture;
			p.texture.Add(texture);
			addToArray = false;
		}
		// A download starts only when this call created the entry and no cached file was found.
		if(addToArray && !pending.ready)
			runAsyncDownload(url);
	}
	
	/// <summary>
	/// Works like the UITexture overload but marks the entry as type 1, so Update assigns the
	/// texture to each Material's mainTexture.
	/// </summary>
	public static void setTextureAsync(Material  texture, string url)
	{
		Debug.LogError("Texture Request: "+url);
		if(mPath == null)
			mPath = Application.persistentDataPath;
		bool addToArray = true;
		
		mArray.Add(url);
		PendingTexture pending = new PendingTexture();
		pending.type = 1;
		pending.texture.Add (texture);
		
		Debug.LogError (mPath+"/"+filenameFromPath(url));
		if(File.Exists(mPath+"/"+filenameFromPath(url)) && new FileInfo(mPath+"/"+filenameFromPath(url)).Length > 0)
		{
			Debug.LogError("Path exists");
			pending.path = mPath+"/"+filenameFromPath(url);
			pending.ready = true;
		}
		if(! mPending.ContainsKey(url)) mPending.Add (url, pending);
		else 
		{
			PendingTexture p = mPending[url] as PendingTexture;
			p.texture.Add(texture);
			addToArray = false;
		}
		if(addToArray && !pending.ready)
			runAsyncDownload(url);
	}

	// Update is called once per frame
	void Update () {
		// A non-null www means a file load is in flight, and each frame only polls it until it is
		// done.
		if(www != null)
		{
			if(!www.isDone)
			{
				Debug.Log("www not done");
				return;
			}
			// ArrayList.Remove drops only the first occurrence of the key.
			mArray.Remove(currentKey);
			mPending.Remove(currentKey);
			if(www.bytes.Length > 0)
			{
				Texture2D tex = new Texture2D(512, 512, TextureFormat.PVRTC_RGB2, false);
				www.LoadImageIntoTexture(tex);
				if(currentTexture.type == 0)
				{
					foreach(UITexture toChange in currentTexture.texture)
					{
						toChange.mainTexture = tex;
						toChange.MarkAsChanged();
					}
				}
				else{
					foreach(Material toChange in currentTexture.texture)
					{
						toChange.mainTexture = tex;
					}
				}
			}
			www = null;
			// Setting the next scan time in the past lets the following frame pick the next ready
			// entry at once.
			nextUpdate = Time.time-1.0f;
		}
		else
		{
			if(Time.time < nextUpdate)
				return;
			nextUpdate = Time.time + interval;
			// The loop returns on the first ready entry, so mArray is never changed while it is
			// being enumerated.
			foreach(string key in mArray)
			{
				PendingTexture info = mPending[key] as PendingTexture;
				if(info != null && info.ready && info.texture != null)
				{
					www = new WWW("file://"+info.path);
					currentTexture = info;
					currentKey = key;
					return;
				}
			}
			
		}
	}

	static byte[] GetBytes (string str)
	{
		byte[] bytes = new byte[str.Length * sizeof(char)];
		System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
		return bytes;
	}

	/// <summary>
	/// Runs on the download thread. The bytes are written to disk before path and ready are set, so
	/// Update never sees an entry marked ready before its file has been written.
	/// </summary>
	static void SavePicture(string url)
	{
		string path = mPath;
		byte[] data = URL.GETBYTE(url);
		Debug.Log ("Picture downloaded: "+url+": "+data.Length);
		path += "/"+filenameFromPath(url);
		if(data.Length > 0)
		{
			FileStream fs = File.Create(path);
			fs.Write(data, 0, data.Length);
			fs.Close();
		}
		PendingTexture pendingTexture = mPending[url] as PendingTexture;
		if(data.Length <= 0 )
		{
			mArray.Remove(pendingTexture);
			mPending.Remove(pendingTexture);
		}
		pendingTexture.path = path;
		pendingTexture.ready = true;
	}






	/// <summary>
	/// Thread entry point; the URL arrives as an object and is cast back to a string.
	/// </summary>
	public static void start(object url)
	{
		SavePicture(url as string);
	}
}
