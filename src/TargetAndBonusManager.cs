using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TargetAndBonusManager : MonoBehaviour {
	/// <summary>
	/// num is the id returned by getBonus (1 to 10, 0 means an empty slot); duration counts the
	/// ball spawns left before disableBonus undoes the bonus.
	/// </summary>
	public struct Bonus {
		public int num;
		public int duration;
	}


	public GameObject ball; //Il s'agit de nos balles pour les instantiates de memeballs
	public GameObject bigball;
	public GameObject smallball;
	public GameObject currentBall;
	
	public GameObject smallBallTarget; //La petire balle des cibles
	public GameObject bigBallTarget; //La grosse balle des cibles
	public GameObject smallKeeperTarget; //Le petit keeper des cibles
	public GameObject bigKeeperTarget; //Le gros keeper des cibles
	public GameObject fireBallTarget; //La balle de feu
	public GameObject iceBallTarget; //La balle de glace
	public GameObject deathBallTarget; //La balle des tenebres
	public GameObject arcaneBallTarget; //La balle arcanique
	public GameObject bonus3BallTarget; //La cible bonus3balle
	public GameObject tripleShotTarget; //La cible triple tir
	
	//target à buff
	private GameObject bg; //Le fond vert/jaune/rouge/bleu sur lequel à la cible apparait
	private Vector3 targetPosition = new Vector3(0, 4, 70);
	/// <summary>
	/// Three slots used as a ring through idBuffer (0, 1, 2, 0...), so a fourth hit writes over the
	/// oldest slot.
	/// </summary>
	private Bonus[] bonusBuffer = new Bonus[3]; //Bonus buffer, il faut créer autant de duration qu'il y a de bonus
	public GameObject target; //Target de l'écran
	private GameObject bonusTarget; //La bonusTarget à assigner aléatoirement parmi toutes les cibles existantes
	private int unlockedTarget; //Nombre de target possible
	public bool displayGUI; //On affiche l'affichage entre le bonus qu'on prend et le retour à l'affichage normal
	private Texture2D textureBonus; //La texture du bonus à display
	public int lifeTime = 10; //Durée de vie des targets
	public int spawnTime = 10; //Durée du cycle apparition/disparition de la target
	private UILabel lbl; //Le texte pour le bonus point_up
	private int idBuffer; //Id à incrementer pour retirer le bon bonus de la liste de bonus (idéalement un tableau)
	private float initializationTime;


	private static Dictionary<string, int> em;

	// Use this for initialization
	void Start () {
		bg = GameObject.Find("arcadeEffect");
		
		if(VeryFirstMenuManager.arcadeMode){
			// Random.Range on ints excludes its max, so 6 draws cases 0 to 5 of
			// generateRandomTarget; each bonus-up unlocks the next case, up to 9 with four
			// unlocks.
			unlockedTarget = 6 + ArcadeMenuManager.nbBonusUp; //On fixe le nombre de cibles disponibles
			CreateTarget();
			currentBall = ball;
			displayGUI = true; //On demande à afficher le cadre jaune de bonus
			bg.SetActive(true); //On l'active
			lbl = bg.GetComponentInChildren<UILabel> ();
			
		}else{
			bg.SetActive(false);
		}
	}
	// Update is called once per frame
	void Update () {
		if(VeryFirstMenuManager.arcadeMode){
			// Time since the last spawn; with lifeTime 10 the target blinks from 6 seconds on, its
			// last 4 seconds before Destroy.
			float dureeTarget = Time.time - initializationTime; //0 > dureeTarget < lifeTime
			
			if(target!=null){
				if(dureeTarget>=lifeTime-4){
					blinkingTarget();						
				}
			}
		}
	}
	
	void OnGUI(){ //Affichage du cadre jaune lorsqu'on prend un bonus (pour prevenir le joueur de sa prise en compte)
		if(displayGUI){
			GUI.DrawTexture(new Rect(Screen.width/4,Screen.height/4,Screen.width/2,Screen.width/2),textureBonus);
			// A coroutine starts on every OnGUI call while displayGUI holds; the first one to
			// finish hides the frame about one second after it appeared.
			StartCoroutine(DisappearGUIAfter());
		}
	}
	
	IEnumerator DisappearGUIAfter(){ //Cette flemme de passer une couleur pour disparaitre
		yield return new WaitForSeconds(1);
		displayGUI = false;
		bg.SetActive(false);
	}

	IEnumerator AnimeEffect(){
		yield return new WaitForSeconds(1);
	}
	
	void CreateTarget () { //Originellement public j'ai transform en private (il y a toujours une possibilité d'appel au CreateTarget par le targetManager.. pour Update evtl)
	
		generateRandomTarget(Random.Range(0, unlockedTarget)); //On lui assigne la cible à spawn
		
		// Spawned rotated 90 degrees about X; TargetBehavior relies on this so local forward and
		// back move the target down and up.
		target = Instantiate(bonusTarget,targetPosition,Quaternion.Euler(90, 0, 0)) as GameObject; //On la spawn
		initializationTime = Time.time;
		
		// Destroy and Invoke run as separate timers, and the Invoke calls this method again, so
		// targets keep spawning every spawnTime seconds for the whole arcade game.
		Destroy(target, lifeTime); //Au bout de lifeTime secondes on la detruit
		Invoke("CreateTarget", spawnTime); //Toutes les spawnTime secondes une target respawn		
	}
	
	void blinkingTarget(){
		// Visible while Time.time mod 2 is above 0.3, so hidden 0.3 s out of every 2 s.
		if(Time.time%2 > 0.3)
			target.renderer.enabled = true;
		else
			target.renderer.enabled = false;
	}
	
	/// <summary>
	/// Runs once per new ball. Order matters: expired bonuses are undone, a hit target fills a
	/// slot, post rewards are given, the ball spawns, then durations count down.
	/// </summary>
	public void checkTarget(){
		//A appeler dans GameManager avant chaque instantiate de la ball
		
		if(!GetComponent<EffectManager>().keeperIsDead){
			checkFreezeAndDeath(); 
		}
		
		for(int i=0; i<bonusBuffer.Length; i++){
			// num goes back to 0 so disableBonus runs only once for each bonus.
			if(bonusBuffer[i].duration == 0 && bonusBuffer[i].num != 0){
				disableBonus(bonusBuffer[i].num);
				bonusBuffer[i].num = 0; //On le remet à zéro dés qu'il n'est pas actif
			}
		}
		
		GetComponent<EffectManager>().disableBallArea(); //On supprime le disque sous la nouvelle balle pour nous permettre de mieux l'apercevoir
												//On l'active après la recupération du bonus (arrivée dans notre zone de spawn)
	
		if(target!=null){
			// getBonus runs before the new meBall is instantiated, so the triple shot sizes its
			// extra balls from the previous ball's collider.
			if(target.GetComponent<TargetBehavior>().isTouched){
				//Gestion du buffer
				bonusBuffer[idBuffer].num = getBonus(target.name);
				
				//Gestion du GUI
				displayGUI = true;
				bg.SetActive(true);
				
				// The bonus texture is shown instead of the label; checkPoteau turns the label
				// back on.
				bg.GetComponentInChildren<UILabel> ().enabled = false;
				
				// Durations are counted down after this call's spawn, so 2 keeps the bonus for two
				// spawns, 1 for one, and 0 (extra balls, already given) is cleared on the next
				// call.
				if(bonusBuffer[idBuffer].num >= 6){ //Vie indéterminée
					bonusBuffer[idBuffer].duration = 1;
				}else if(bonusBuffer[idBuffer].num == 5){ //Vie Instantanée
					bonusBuffer[idBuffer].duration = 0;
				}else{
					bonusBuffer[idBuffer].duration = 2;
				}
				
				StartCoroutine(GetComponent<EffectManager>().displayDestructionEffect());
				Destroy(target); // On détruit la cible
				
				//On incrémente l'id
					if(idBuffer>=2)
						idBuffer = 0;
					else
						idBuffer ++;
			}
		}
		
		// Runs before the ball count check, so balls won here can let this spawn happen.
		checkPoteau();
		
		if(GetComponent<GameManager>().balls>0){
			GetComponent<GameManager>().meBall = Instantiate(currentBall,GetComponent<GameManager>().currentSpawn+Vector3.up,Quaternion.Euler(Vector3.zero)) as GameObject;
			GetComponent<EffectManager>().displayBallEffect();
			GetComponent<EffectManager>().displayBallArea();
		}
		//Actualisation du buffer
		actualiseBuffer();
		
	}
	
	public void checkPoteau(){
		// Exactly 3 post hits; the count goes back to 0 after the reward.
		if(GoalZone.nbPotHit == 3){
			displayGUI = true;
			bg.SetActive(true);
			// With no texture OnGUI draws nothing, and only the label tells the reward.
			textureBonus = null;
			
			// The goal colour holds the reward step: cyan 4, green 6, magenta 8, yellow 10, then
			// back to cyan. Any other colour gives nothing but still resets the count.
			if(GoalZone.color == Color.cyan){
				GetComponent<GameManager>().balls +=4;
				GoalZone.color = Color.green;
				lbl.text ="+ 4 balls !";
				bg.GetComponentInChildren<UILabel> ().enabled = true;
			}else if(GoalZone.color == Color.green){
				GetComponent<GameManager>().balls +=6;
				GoalZone.color = Color.magenta;
				lbl.text ="+ 6 balls !";
				bg.GetComponentInChildren<UILabel> ().enabled = true;
			}else if(GoalZone.color == Color.magenta){
				GetComponent<GameManager>().balls +=8;
				GoalZone.color = Color.yellow;
				lbl.text ="+ 8 balls !";
				bg.GetComponentInChildren<UILabel> ().enabled = true;
			}else if(GoalZone.color == Color.yellow){
				GetComponent<GameManager>().balls +=10;
				GoalZone.color = Color.cyan;
				lbl.text ="+ 10 balls !";
				bg.GetComponentInChildren<UILabel> ().enabled = true;
			}
			
			
			
			
			GoalZone.nbPotHit = 0;
		}
	}
	
	void actualiseBuffer(){
		for(int i=0; i<bonusBuffer.Length; i++){
				//Si duration>0 on la decremente
			if(bonusBuffer[i].duration>0){
				bonusBuffer[i].duration--;
			}
		}
	}
	
	
	void checkFreezeAndDeath(){
		//Juste pour vérifier si le keeper a pris un changement de couleur (freeze, death)
		if(GetComponent<EffectManager>().isFrozen && GetComponent<GameManager>().keeper.GetComponentInChildren<KeeperController>().getTouchedByBall){ // freeze
			GetComponent<EffectManager>().freezeKeeper();
		}else if(GetComponent<EffectManager>().isUnholy && GetComponent<GameManager>().keeper.GetComponentInChildren<KeeperController>().getTouchedByBall){ // death
			GetComponent<EffectManager>().killKeeper();
		}
	}
	
	private void generateRandomTarget(int a){
		//Fonction renvoyant l'objet du GridManager dans le prefab TargetAndBonusManager
		//qu'on asssigne par la suite à une target puis qu'on instantie dans ce même objet
		switch(a){
			case 0:
				bonusTarget = bigBallTarget;
				break;
			case 1:
				bonusTarget = smallBallTarget;
				break;
			case 2:
				bonusTarget = smallKeeperTarget;
				break;
			case 3:
				bonusTarget = bigKeeperTarget;
				break;
			case 4:
				bonusTarget = bonus3BallTarget;
				break;
			case 5:
				bonusTarget = tripleShotTarget;
				break;
			case 6:
				bonusTarget = fireBallTarget;
				break;
			case 7:
				bonusTarget = iceBallTarget;
				break;
			case 8:
				bonusTarget = arcaneBallTarget;
				break;
			case 9:
				bonusTarget = deathBallTarget;
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Names are prefab instances, which Instantiate suffixes with "(Clone)". An unknown name
	/// returns 0, which the expiry loop skips.
	/// </summary>
	private int getBonus(string targetName){
		
		switch(targetName){

		//TAILLE PERSO
		case "bigBallTarget(Clone)":
			currentBall = bigball;
			textureBonus = Resources.Load("ballon+") as Texture2D;
			return 1;
		case "smallBallTarget(Clone)":
			currentBall = smallball;
			textureBonus = Resources.Load("ballon-") as Texture2D;
			return 2;
			
			//TAILLE ENNEMI
		case "smallKeeperTarget(Clone)":
			// Small keeper scale 1.5, big 4; disableBonus sets 2.5 when the bonus ends.
			GetComponent<GameManager>().keeper.transform.Find("animations").localScale = new Vector3(1.5f,1.5f,1.5f);
			textureBonus = Resources.Load("gardien-") as Texture2D;
			return 3;
		case "bigKeeperTarget(Clone)":
			GetComponent<GameManager>().keeper.transform.Find("animations").localScale = new Vector3(4,4,4);
			textureBonus = Resources.Load("gardien+") as Texture2D;
			return 4;
			
			//ACTIONS
		case "winTripleBallTarget(Clone)":
			GetComponent<GameManager>().balls +=3;
			textureBonus = Resources.Load("+3") as Texture2D;
			return 5;
		case "multiBallTarget(Clone)":
			GetComponent<EffectManager>().isTriple = true;
			// One ball width plus 0.2 sideways and one ball depth plus 0.1 back keep the three
			// balls from overlapping.
			Vector3 decalage = new Vector3(GetComponent<GameManager>().meBall.collider.bounds.size.x + 0.2f,0,0);
			Vector3 backward = new Vector3(0, 0, GetComponent<GameManager>().meBall.collider.bounds.size.z + 0.1f);
			Vector3 meBallPos1 = GetComponent<GameManager>().currentSpawn+Vector3.up+decalage-backward; //Pose la balle a peu près au meme endroit décalé à gauche
			Vector3 meBallPos2 = GetComponent<GameManager>().currentSpawn+Vector3.up-decalage-backward; //Pose la balle a peu près au meme endroit décalé à droite
			GetComponent<GameManager>().meBall1 = Instantiate(currentBall,meBallPos1,Quaternion.Euler(Vector3.zero)) as GameObject;
			GetComponent<GameManager>().meBall2 = Instantiate(currentBall,meBallPos2,Quaternion.Euler(Vector3.zero)) as GameObject; 
			
			textureBonus = Resources.Load("x3") as Texture2D;
			return 6;
			
			//TYPES	
		case "fireBallTarget(Clone)":
			// Fire, ice, arcane and dark exclude each other: each one clears the other three
			// flags.
			GetComponent<EffectManager>().isOnFire = true;
			if(GetComponent<EffectManager>().isFrozen){
				GetComponent<EffectManager>().isFrozen = false;						
			}
			if(GetComponent<EffectManager>().isUnholy){
				GetComponent<EffectManager>().isUnholy = false;
			}
			if(GetComponent<EffectManager>().isSuperSaiyan){
				GetComponent<EffectManager>().isSuperSaiyan = false;
			}
			
			// Fire turns off every keeper capsule collider; case 7 of disableBonus turns them back
			// on.
			CapsuleCollider[] keeperColliders = GetComponent<GameManager>().keeper.GetComponentsInChildren<CapsuleCollider>();
			foreach(CapsuleCollider collider in keeperColliders){
				collider.enabled = false;
			}
			
			textureBonus = Resources.Load("feu") as Texture2D;
			return 7;
		case "iceBallTarget(Clone)":
			GetComponent<EffectManager>().isFrozen = true;
			if(GetComponent<EffectManager>().isOnFire){
				GetComponent<EffectManager>().isOnFire = false;						
			}
			if(GetComponent<EffectManager>().isUnholy){
				GetComponent<EffectManager>().isUnholy = false;
			}
			if(GetComponent<EffectManager>().isSuperSaiyan){
				GetComponent<EffectManager>().isSuperSaiyan = false;
			}
			textureBonus = Resources.Load("glace") as Texture2D;
			return 8;
		case "arcaneBallTarget(Clone)":
			GetComponent<EffectManager>().isSuperSaiyan = true;
			if(GetComponent<EffectManager>().isFrozen){
				GetComponent<EffectManager>().isFrozen = false;						
			}
			if(GetComponent<EffectManager>().isUnholy){
				GetComponent<EffectManager>().isUnholy = false;
			}
			if(GetComponent<EffectManager>().isOnFire){
				GetComponent<EffectManager>().isOnFire = false;						
			}
			textureBonus = Resources.Load("arcane") as Texture2D;
			return 9;
		case "deathBallTarget(Clone)":
			GetComponent<EffectManager>().isUnholy = true;
			if(GetComponent<EffectManager>().isFrozen){ //Une "targetABuff" ne peut pas avoir deux états en même temps
				GetComponent<EffectManager>().isFrozen = false;						
			}
			if(GetComponent<EffectManager>().isOnFire){
				GetComponent<EffectManager>().isOnFire = false;						
			}
			if(GetComponent<EffectManager>().isSuperSaiyan){
				GetComponent<EffectManager>().isSuperSaiyan = false;
			}
			textureBonus = Resources.Load("sombre") as Texture2D;
			return 10;
			
		default:
			return 0;
		}
	}
	
	private void disableBonus(int num){
		switch (num){ //Les target avec des "case fallthrough" existent pour enlever la mitigation
		//en imaginant que le joueur prend une target taille perso
			case 1:
			case 2:
				// As for the keeper below: a newer ball size bonus with turns left is kept.
				for(int i=0;i<bonusBuffer.Length;i++){
					if((bonusBuffer[i].num == 1 || bonusBuffer[i].num == 2) && bonusBuffer[i].duration!=0){
						return;
					}
				}
				currentBall = ball; //la resetter a 0 en fin de duration
				break;
			case 3:
			case 4:
				// The keeper size is reset only when no slot still holds a size bonus with turns
				// left, so an expiring one does not undo a newer one.
				for(int i=0;i<bonusBuffer.Length;i++){
					if(bonusBuffer[i].num == 3 || bonusBuffer[i].num == 4){
						if(bonusBuffer[i].duration!=0){
							return;
						}
					}
				}
				GetComponent<GameManager>().keeper.transform.Find("animations").localScale = new Vector3(2.5f,2.5f,2.5f);//On va au milieu car c'est pas toujours 1 à 1 (verif visuel)
				break;
			case 5: //Gain de balle // fait rien mdr
				break;
			case 6: //Tripleshot
			
				GetComponent<EffectManager>().disableTripleShot();
				//Il faut detruire les deux autres balles
				Destroy(GetComponent<GameManager>().meBall1, 1);
				Destroy(GetComponent<GameManager>().meBall2, 1);
				
				Destroy(GetComponent<EffectManager>().areaParticle1);
				Destroy(GetComponent<EffectManager>().areaParticle2);
				
				break;
			case 7: //Feu
				GetComponent<EffectManager>().isOnFire = false;
				
				CapsuleCollider[] keeperColliders = GetComponent<GameManager>().keeper.GetComponentsInChildren<CapsuleCollider>();
				foreach(CapsuleCollider collider in keeperColliders){
					collider.enabled = true;
				}
				break;
			case 8: //Glace
				GetComponent<EffectManager>().isFrozen = false;
				break;
			case 9: //Arcane
				GetComponent<EffectManager>().isSuperSaiyan = false;
				break;
			case 10: //Death
				GetComponent<EffectManager>().isUnholy = false;
				break;
		}
	}
}
