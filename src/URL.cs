using System;
using System.Text;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using SimpleJSON;

public class URL : MonoBehaviour {
	public class Data{ public string url; public string data;};

	public static string HOST =  "https://game-api.example/";

	public static string getUrlFromFlag(string flag)
	{
		return "http://flags.game-api.example/"+flag+".png";
	}

    public static bool ValidateServerCertificate(
   object sender,
   X509Certificate certificate,
   X509Chain chain,
   SslPolicyErrors sslPolicyErrors)
    {
        // Only certificates with no policy errors are accepted.
        if (sslPolicyErrors == SslPolicyErrors.None)
            return true;

        // Do not allow this client to communicate with unauthenticated servers.
        return false;
    }

    /// <summary>
    /// Blocking download of the whole body; a WebException returns an empty array.
    /// </summary>
    public static byte[] GETBYTE(string url)
	{
		// Send the inital request
		try
		{
			ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
            ServicePointManager.Expect100Continue = true;
            //  Create a web request object
            WebRequest request = WebRequest.Create(url);

			//  Get the web request from the web.
			WebResponse response = request.GetResponse();
			Stream dataStream = response.GetResponseStream();
			// Reads exactly ContentLength bytes as the server reports it, or to the end when it reports none.
			if(response.ContentLength < 0)
			{
				MemoryStream all = new MemoryStream();
				dataStream.CopyTo(all);
				return all.ToArray();
			}
			return new BinaryReader(dataStream).ReadBytes((int)response.ContentLength);
		}
		catch(WebException e)
		{
			for(Exception ex = e; ex != null; ex = ex.InnerException)
				Debug.Log (ex.ToString());
		}
		return new byte[0];
	}

	public static string GET(string url)
	{
		// Send the inital request
		try
		{
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
            ServicePointManager.Expect100Continue = true;
            //  Create a web request object
            WebRequest request = WebRequest.Create(url);

			//  Get the web request from the web.
			WebResponse response = request.GetResponse();
			Stream dataStream = response.GetResponseStream();
			string res = new StreamReader(dataStream).ReadToEnd();
			return res;
		}
		catch(WebException e)
		{
			for(Exception ex = e; ex != null; ex = ex.InnerException)
				Debug.Log (ex.ToString());
		}
		return string.Empty;
	}

	/// <summary>
	/// Posts on a new thread; the response is handled only through handlePost's updates to static
	/// fields.
	/// </summary>
	public static void ASYNCPOST(string url, string postData)
	{
		Thread dataRequest = new Thread(startPOST);
		Data data = new Data ();
		data.url = url;
		data.data = postData;
		dataRequest.Start(data);
	}

	public static void startPOST(object data)
	{
		Data d = data as Data;
		POST(d.url, d.data);
	}

	/// <summary>
	/// Acts only when "statut" is "OK"; which fields are read depends on the endpoint name in the
	/// URL.
	/// </summary>
	public static void handlePost(string res, string url)
	{
		JSONNode n = JSON.Parse(res);
		if(n["statut"].Value == "OK")
		{
			JSONNode node = n["result"];
			if(url.Contains("updategoals"))
			{
				// Scores come from the first element of the result array.
				Team.SCORE1  = node[0]["sc1"].AsInt;
				Team.SCORE2 = node[0]["sc2"].AsInt;
			}
			else if(url.Contains("getad"))
			{
				CustomAd.TITLE = node["tit"];
				CustomAd.AURL = node["url"];
				CustomAd.CONTENT = node["txt"];
			}
		}
	}

	public static string POST(string url, string postData)
	{
		// Send the inital request
		try
		{
			string os = "and";
			// Every POST carries the OS, app version, API key and language after the caller's
			// data.
			postData += "&che="+"ok"+"&osy="+os+"&apv="+Team.VERSION+"&key="+Team.KEY+"&lan="+Team.LANGUAGE;
            ServicePointManager.ServerCertificateValidationCallback = ValidateServerCertificate;
            ServicePointManager.Expect100Continue = true;
            //  Create a web request object
            WebRequest request = WebRequest.Create(url);
			
			byte[] dataStream = Encoding.UTF8.GetBytes(postData);
			
			request.ContentType = "application/x-www-form-urlencoded";
			// Length is the UTF-8 byte count, which differs from the character count for non-ASCII
			// text.
			request.ContentLength = dataStream.Length;
			request.Method = "POST";
			
			// Write the data to the request stream.
			Stream stream = request.GetRequestStream();
			stream.Write(dataStream, 0, dataStream.Length);
			stream.Close();
			
			// Get the response.
			WebResponse response = request.GetResponse();
			Stream dataRespStream = response.GetResponseStream();
			string res = new StreamReader(dataRespStream).ReadToEnd();
			handlePost(res, url);
			return res;
		}
		catch(WebException e)
		{
			for(Exception ex = e; ex != null; ex = ex.InnerException)
				Debug.Log (ex.ToString());
		}
		return string.Empty;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
