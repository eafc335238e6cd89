using UnityEngine;

/// <summary>
/// Moves a target in the goal frame, between poteauGauche and poteauDroite across and groundLimit
/// and poteauHaut up, in one of four patterns picked at Start. The spawn rotation of 90 degrees
/// about X makes local forward move it down and back move it up.
/// </summary>
public class TargetBehavior : MonoBehaviour {
	
	//Variables importantes
	public float speedTarget = 5.0f;
	
	//Les barres modulables
	public float poteauGauche=-5.0f;
	public float poteauDroite=5.0f;
	public float groundLimit=2.0f;
	public float poteauHaut=4.0f;
	
	//Variables d'untilitées
	public bool ToTheRight = true;
	public bool TopTouch = true;
	
	//Variables globales
	
	public bool isTouched;
	
	private int behaviorID; // Id de la cible
	
	// Use this for initialization
	void Start () {
		// Int Random.Range excludes 4, giving 0 to 3, mapped to behaviours 1 to 4; a 0 would match
		// no case in Update and leave the target still.
		behaviorID = generateBehavior(Random.Range(0,4));
	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag=="Ball"){
			isTouched = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		switch(behaviorID)
    	{
        	case 1:
				behavior1();
            	break;
			case 2:
				behavior2();
            	break;
			case 3:
				behavior3();
            	break;
			case 4:
				behavior4();
            	break;
		}
	}
	
	private int generateBehavior(int rdm){//Fonction initialisant la cible choisi aléatoirement
		switch(rdm){
			case 0: return 1; //La target n'effectue que des mouvements horizontaux
			case 1: return 2; //La target effectue pile / face ( Fait en bas si c'est pile(true), fait en haut si c'est face(false))
			case 2: return 3; //La target effectue un mouvement horizontal basé sur la taille de sa trajectoire (>|<) ^
			case 3: return 4; //La target faut les même mouvement que le 2 mais en un seul sens
			default: return 0; //Toutes les targets devrait être définis ici
		}
	}
	
	private void behavior1(){ //Target se déplaçant horizontalement sur la longeur des poteaux
		if(ToTheRight){
			// Direction flips on the first frame past a post, and the target does not move on that
			// frame.
			if(transform.localPosition.x < poteauDroite){
				transform.Translate(Vector3.right * speedTarget * Time.deltaTime, Space.Self);
			}else{
				ToTheRight = !ToTheRight; //Elle était en sens horizontal positif (->) ça change
			}
		}else{
			if(transform.localPosition.x > poteauGauche){
				transform.Translate(Vector3.left * speedTarget * Time.deltaTime, Space.Self);
			}else{
				ToTheRight = !ToTheRight; //Elle est horizontal et négative (<-) ça change
			}
		}
	}
	
	/// <summary>
	/// Loop: right at the current height, down the right post to groundLimit, left along the
	/// bottom, then up the left post to poteauHaut.
	/// </summary>
	private void behavior2(){ //Target se déplaçant horizontalement et ayant un mouvement de gauche a droite
		if(ToTheRight){ //Verification du mouvement horizontal
				//On part
			if(transform.localPosition.x < poteauDroite){
				transform.Translate(Vector3.right * speedTarget * Time.deltaTime, Space.Self);
			}else if(transform.localPosition.y > groundLimit){ //On commence à descendre
				transform.Translate(Vector3.forward * speedTarget * Time.deltaTime, Space.Self);
			}else{
				ToTheRight = !ToTheRight; //Fonctionne pas (en haut | barre graphique bas)
			}
			
		}else{
			if(transform.localPosition.x > poteauGauche){ //On déplace la target horizontlement
				transform.Translate(Vector3.left * speedTarget * Time.deltaTime, Space.Self);
			}else if(transform.localPosition.y < poteauHaut){ //Il y a plus de distance horizontal à faire on remonte a l'horizontal
				transform.Translate(Vector3.back * speedTarget * Time.deltaTime);
			}else{
				ToTheRight = !ToTheRight; //Fonctionne pas (en haut | barre graphique bas)
			}
		}
	}
	
	private void behavior3(){ //Target se déplacant vers la droite (A) et ayant un cycle de mouvement présent
			// TopTouch latches once poteauHaut is reached and is cleared only at a side post.
			if(transform.localPosition.y >=poteauHaut){
				TopTouch = true;	
			}
			if(ToTheRight){
				if(transform.localPosition.x < poteauDroite && !TopTouch){//va La target va vers la droite et n'a pas encore touché le poteau du haut
					transform.Translate(Vector3.right * speedTarget * Time.deltaTime, Space.Self);
					// With speedTarget 5 the target moves 5 units/s across and 2.5 up; crossing
					// posts at -5 and 5 takes 2 s and would climb 5 units.
					transform.Translate(0.5f * Vector3.back * speedTarget* Time.deltaTime, Space.Self); //On scale Haut bas 50% par rapport au déplacement horizontal
				}else if(transform.localPosition.x < poteauDroite && TopTouch){//va La target va vers la droite et a touché le poteau du haut
					transform.Translate(Vector3.right * speedTarget * Time.deltaTime, Space.Self); //On continu a aller a droite
					if(transform.localPosition.y > groundLimit)
						transform.Translate(0.5f * Vector3.forward * speedTarget * Time.deltaTime, Space.Self); //On rescale Haut bas 50% plus vite par rapport au déplacement horizontal
				}else{ //Dés que l'on touche le poteau droite
					ToTheRight = !ToTheRight; //la target se deplace vers la gauche
					TopTouch = false;//La target a encore jamais touchée le poteau du haut
				}
			}else{ //La target se déplace vers la gauche
				if(transform.localPosition.x > poteauGauche && !TopTouch){ //Target se dirige vers la gauche et n'a pas encore toucher le poteau haut
					transform.Translate(Vector3.left * speedTarget * Time.deltaTime, Space.Self);
					transform.Translate(0.5f * Vector3.back * speedTarget* Time.deltaTime, Space.Self);
				}else if(transform.localPosition.x > poteauGauche && TopTouch){ //La target a touché le poteau du Haut
					transform.Translate(Vector3.left * speedTarget * Time.deltaTime, Space.Self);
					if(transform.localPosition.y > groundLimit)
						transform.Translate(0.5f * Vector3.forward * speedTarget* Time.deltaTime, Space.Self);
				}else{ //Target touché le poteau gauche
					ToTheRight = !ToTheRight; //Target va a droite
					TopTouch = false; //Target n'est pas touché le poteau du haut
				}	
			}
	}
	
	/// <summary>
	/// Right leg is flat then down the right post to groundLimit; left leg rises until TopTouch,
	/// then falls no lower than groundLimit, then climbs the left post to poteauHaut.
	/// </summary>
	private void behavior4(){ //Target se déplacant vers la droite et ayant un cycle de mouvement qui monte en premier puis va vers le bas
			
			if(transform.localPosition.y >=poteauHaut){
				TopTouch = true;
			}
			if(ToTheRight){
				
				if(transform.localPosition.x < poteauDroite){ //La target va vers la droite
					transform.Translate(Vector3.right * speedTarget * Time.deltaTime, Space.Self);
				}else if(transform.localPosition.y > groundLimit){ //Target toucher le bas du poteau droit
					transform.Translate(Vector3.forward * speedTarget * Time.deltaTime, Space.Self);
				}else{ //Target arrive en bas du poteau droit
					ToTheRight = !ToTheRight; //La target va a gauche
					TopTouch = false; //Les positions de la target sont reset pour les futures mouvements
				}	
					
			}else{//La target va vers la gauche
				
				if(transform.localPosition.x > poteauGauche && !TopTouch){ //les diagonales de la target sont esthetiques elle suivent le mouvement horizontal (x2 delta)
					transform.Translate(Vector3.left * speedTarget * Time.deltaTime, Space.Self); //La target va vers la gauche
					transform.Translate(0.5f * Vector3.back * speedTarget* Time.deltaTime, Space.Self); //Target va vers le bas au même rythme que le mouvement horizontal
				}else if(transform.localPosition.x > poteauGauche && TopTouch){ 
					transform.Translate(Vector3.left * speedTarget * Time.deltaTime, Space.Self);
					if(transform.localPosition.y > groundLimit)
						transform.Translate(0.5f * Vector3.forward * speedTarget* Time.deltaTime, Space.Self);
				}else if(transform.localPosition.y < poteauHaut){ //Il y a plus de distance horizontal à faire on remonte a l'horizontal
					transform.Translate(Vector3.back * speedTarget * Time.deltaTime);
				}else{ //La target touche le poteau gauche
					ToTheRight = !ToTheRight; //La targe va vers la droite
					TopTouch = false; //Les positions de la target sont reset pour les futures mouvements
				}
				
			}
	}
	

}
