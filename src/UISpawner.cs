/*
 * Slides two quads showing a texture, chosen by key, in from opposite sides to the centre, holds
 * them there, then slides each out the opposite side. The static display finds the scene's
 * instance and forwards the call.
 */
using UnityEngine;

public class UISpawner : MonoBehaviour {
	public GameObject[] quads;
	public string[] keys;
	public Texture[] textures;
	/// <summary>
	/// Horizontal offset used to keep the quads out of view; Start parks both at x = far.
	/// </summary>
	private float far = 5;


	// Use this for initialization
	void Start () {
		quads [0].transform.localPosition = new Vector3 (far, 0.25f, 3f);
		quads [1].transform.localPosition = new Vector3 (far, -0.25f, 3f);

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void setup(Texture text, float time)
	{
		quads [0].renderer.material.SetTexture ("_MainTex", text);
		quads [1].renderer.material.SetTexture ("_MainTex", text);
		// The texture's aspect ratio sets the quads' width. For example, a 512×256 texture gives a
		// ratio of 2, so x scale is 0.5·1.4·2 = 1.4 and y scale is 0.7.
		float ratio = (float)text.width / text.height;

		float barspeed = 1.4f;
		float scale = 0.5f;

		quads [0].transform.localScale = new Vector3 (scale * barspeed * ratio, 0.5f * barspeed, 1);
		quads [1].transform.localScale = new Vector3 (scale * barspeed * ratio, 0.5f * barspeed, 1);
		quads [0].transform.localPosition = new Vector3 (-far, 0.25f * barspeed, 3);
		quads [1].transform.localPosition = new Vector3 (far, -0.25f * barspeed, 3);
		iTween.MoveTo (quads [0], iTween.Hash ("position", new Vector3 (0, 0.25f*barspeed, 3), "time", time,"islocal",true));
		iTween.MoveTo (quads [1], iTween.Hash ("position", new Vector3 (0, -0.25f*barspeed, 3), "time", time,"islocal",true));
		// The exit moves start after time·2, so the quads rest at the centre for time seconds; the
		// top quad leaves right and the bottom quad leaves left.
		iTween.MoveTo (quads [0], iTween.Hash ("position", new Vector3 (far, 0.25f*barspeed, 3), "time", time,"delay",time*2,"islocal",true));
		iTween.MoveTo (quads [1], iTween.Hash ("position", new Vector3 (-far, -0.25f*barspeed, 3), "delay",time*2, "time", time,"islocal",true));
	}

	public void mydisplay(string key, float time)
	{
		// keys and textures are matched by index; a key with no match does nothing, and duplicate
		// keys run setup again with the later texture.
		for (int i = 0; i < keys.Length; ++i) {
			string s = keys[i];
			if(s.CompareTo(key) == 0)
					{
				setup(textures[i], time);
			}
		}
	}

	public static void display(string key, float time)
	{
		FindObjectOfType<UISpawner> ().mydisplay (key, time);
	}
}
