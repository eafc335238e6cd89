/*
 * Turns the stored record into a progress-bar target over the cup thresholds 10, 25, 100 and 200.
 * It then animates the bar shader and lights each cup as the bar passes its segment; Cup only
 * swaps between its two sprites.
 */
using UnityEngine;

public class Cup : MonoBehaviour{
	public UILabel value;
	public UISlicedSprite sprite;
	public UISlicedSprite nosprite;
	// Use this for initialization
	void Start () {
		sprite.alpha = 0.0f;
		nosprite.alpha = 1.0f;
	}
	public void Show(){
		sprite.alpha = 1.0f;
		nosprite.alpha = 0.0f;
	}
	// Update is called once per frame
	void Update () {
	
	}
}
public class CupsManager : MonoBehaviour {
	public Cup[] cups;

	private float target_val = 0.0f;
	public GameObject progressBar;
	public UILabel score;
	private int best_score = 24;
	private int[] steps= new int[]{10,25,100,200};
	private float mprogress = 0.0f;
	// Use this for initialization
	void Start () {
		MyAnalytics.sendScene("Solo");
		best_score = (int)Stats.getStatValue(Stats.RECORD);
		score.text = best_score.ToString();
		int i=0;
		foreach (Cup cup in cups ){
			cup.value.text = steps[i].ToString();
			i++;
		}
		float target_val_temp = -0.33f;
		i=0;

		// Each threshold the record exceeds adds a 0.33 segment, and the partial segment is
		// interpolated. A record of 50 gives 0.33 + (50-25)/75*0.33 = 0.44, so the target is 0.49;
		// a record of 10 or less leaves the target at 0.
		while(i < steps.Length && best_score>steps[i]){
			target_val_temp+=0.33f;
			i++;
		}
		
		Debug.Log(target_val_temp);
		if(i >0 && i < steps.Length){
			target_val_temp += (best_score - steps[i-1])/(float)(steps[i] - steps[i-1]) * 0.33f;
		}
		if(target_val_temp>0.0f){
			target_val = target_val_temp + 0.05f;
		}

	}
	
	// Update is called once per frame
	void Update () {
		if(mprogress < target_val){
			mprogress = progressBar.renderer.material.GetFloat("_Progress");
			float n = mprogress + Time.deltaTime * 0.3f;
			// With n near 0.45, (int)(n*3) is 1, so cups 0 and 1 show.
			if(mprogress > 0.0f && mprogress <= target_val - 0.04){

				Debug.Log(n*3);
				for(int i=0, j = (int)(n*3);i<=j && i < cups.Length;i++){
					cups[i].Show();
				}
			}
			progressBar.renderer.material.SetFloat("_Progress",n);

		}
	}
}
