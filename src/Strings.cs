/*
 * Translates UILabel texts under a root object. init stores the root and attaches this component;
 * its Start loads the XML once from the Resources asset "strings". On the next frame after
 * loading, Update replaces each label text that starts with '@' with the lookup of the rest of the
 * text. Lookups match string nodes under /languages/<system language> by name, ignoring case, and
 * fall back to English.
 */
using UnityEngine;
using System.Xml;

public class Strings : MonoBehaviour {
	private static bool ready = false;
	private static bool translated = false;
	static XmlDocument xml = null;
	private static GameObject root;



	void Start()
	{
		if(xml == null)
			load(Application.dataPath+"/Strings/strings.xml");
	}

	public static void init(GameObject obj)
	{
		// Clearing translated makes Update translate the newly given root once.
		translated = false;
		root = obj;
		if(obj.GetComponent<Strings>() == null)
		obj.AddComponent<Strings>();
	}

	void Update() {
		if(ready && !translated && null != root)
		{
			UILabel[] labels = root.GetComponentsInChildren<UILabel>();
			foreach(UILabel label in labels)
			{
				// "@play" becomes getString("play"); a lone "@" is left unchanged.
				if(label.text.Length > 1 && label.text.ToCharArray()[0] == '@')
					label.text = getString(label.text.Substring(1));
			}
			translated = true;
		}
    }
    private static void load(string path)
	{
        TextAsset asset = Resources.Load("strings") as TextAsset;

        xml = new XmlDocument();
        xml.LoadXml(asset.text);
		ready = true;
	}

	public static string getString(string key, string language)
	{
		// The language is an element name under languages, such as "English", holding string nodes
		// with a name attribute.
		XmlNodeList nl = xml.SelectNodes("/languages/"+language+"/string");
		foreach(XmlNode n in nl)
		{
			string k = n.Attributes["name"].InnerText;
			string v = n.InnerText;
			if(k.ToUpper().Equals(key.ToUpper()))
				return v;
		}
		return string.Empty;
	}

	public static bool isReady()
	{
		return ready;
	}

	public static string getString(string key)
	{
		string ret = getString(key, Application.systemLanguage+"");
		// An empty result counts as missing, so the English text is used instead.
		return ret.Length==0?getString(key, "English"):ret;
	}

}
