/*
 * A projectile that damages enemies and props in three ways: homing on one target when isFollow is
 * set, chaining between nearby enemies when hasMulti is set, or on 2D trigger contact. Enemy
 * damage is mDamage divided by 1.3 while both SelectMapController.levelUnlock and levelUnlockHard
 * are below 11, and halved otherwise; props always take half. On an enemy hit, the has* flags add
 * explosion, slow, burn, knockback and stun effects, with their visuals parented to the enemy so
 * they follow it. Start caps the projectile's lifetime at three seconds whatever happens.
 */
using UnityEngine;
using System.Collections.Generic;
public class Skill : MonoBehaviour {

	public int mID;
	public float mDamagePer;
	public float mBuffTime;
	public float mBuffType;
	public float mBufferEffect;
	public float mDamageRange;
	public string mCriticalPer;
	public string mCriticalDamage;
	public string mBulletSpeed;
	public Transform mTarget;
	public float mDamage;
	public bool hasEffect = false;
	public bool hasDestroy = false;
	public bool hasBack = false;
	public bool hasSlow = false;
	public bool hasStun = false;
	public bool hasMulti = false;
	public bool hasBurning = false;
	public float speedBullet = 800.0f;
	public GameObject explosion;
	public GameObject frezze;
	public GameObject _burning;
	public GameObject stunOb;
	public GameObject target;
	public bool isFollow;

	/// <summary>
	/// Enemies already struck in chain mode, so a chain never returns to one of them.
	/// </summary>
	List<GameObject> arrTarget;
	int indexMulti = 0;
	void Start () {
		Destroy (this.gameObject, 3);
		arrTarget = new List<GameObject> ();
		// Retarget budget for chain mode; each retarget subtracts one and reaching zero destroys
		// the projectile. With 4, it strikes the first target and then three more, and it is
		// destroyed on the fourth retarget before that enemy is hit.
		indexMulti = 4;
	}
	void Update () {
		if (hasMulti) {
			// Chain flight moves at a fixed 800 units per second and ignores speedBullet.
			// Subtracting 90 from the Atan2 angle turns the sprite's local up axis toward the
			// target.
			if(target!= null && Vector3.Distance(transform.position,target.transform.position) > 5){
				Vector3 dir = target.transform.position  - transform.position;
				float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90;

				transform.position  = Vector3.MoveTowards(transform.position, target.transform.position, Time.deltaTime * 800);
				transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				bool isNewTarget = true;
				foreach(GameObject _gb in arrTarget){
					if(_gb == target){
						isNewTarget = false;
					}
				}
				if(isNewTarget){
					arrTarget.Add(target);
				}
			}else if(target!=null){
				if (target.GetComponent<Enemy> () != null) {
					if(SelectMapController.levelUnlock < 11 && SelectMapController.levelUnlockHard < 11){
						target.GetComponent<Enemy> ().hp -= mDamage/1.3f;
					}else{
						target.GetComponent<Enemy> ().hp -= mDamage/2;
					}
				}
				if (target.GetComponent<PropMap> () != null) {
					target.GetComponent<PropMap> ().HurtDamage (mDamage/2);
				}
				GameObject _previousTarget = target;
				// Takes the first enemy in GamePlayManager.arrEnemies that is within 200 units, is
				// not the current target and is not in arrTarget.
				foreach (GameObject _gb in GamePlayManager.arrEnemies) {

					if (_gb != null && Vector3.Distance (_gb.transform.position, this.gameObject.transform.position) < 200 && target != null && target != _gb) {
						bool isNewTarget = true;
						foreach (GameObject _g in arrTarget) {
							if (_g == _gb) {
								isNewTarget = false;
							}
						}
						if (isNewTarget) {
							target = _gb;
							indexMulti--;
							break;
						}
					}
				}
				// If the target is unchanged, no unvisited enemy was in range, so the chain ends
				// here.
				if(_previousTarget == target || indexMulti == 0){
					Destroy (this.gameObject);
				}
			}else{
				// Here target is null, so the target != null test below never passes; both values
				// stay null and the projectile is destroyed.
				GameObject _previousTarget = target;
				foreach (GameObject _gb in GamePlayManager.arrEnemies) {

					if (_gb != null && Vector3.Distance (_gb.transform.position, this.gameObject.transform.position) < 200 && target != null && target != _gb) {
						bool isNewTarget = true;
						foreach (GameObject _g in arrTarget) {
							if (_g == _gb) {
								isNewTarget = false;
							}
						}
						if (isNewTarget) {
							target = _gb;
							indexMulti--;
							break;
						}
					}
				}
				if(_previousTarget == target || indexMulti == 0){
					Destroy (this.gameObject);
				}
			}
		}
		if (isFollow) {
			if(target != null){
				transform.position  = Vector3.MoveTowards(transform.position, target.transform.position, speedBullet * Time.deltaTime);
				// A hit counts within 0.2 units. Without hasDestroy, the projectile stays and the
				// hit repeats each frame while it remains that close.
				if (Vector3.Distance (transform.position, target.transform.position) < 0.2f) {
					if(target.CompareTag("Props")){

						target.GetComponent<PropMap>().HurtDamage(mDamage/2);
						if(hasDestroy){
							Destroy(this.gameObject);
						}
					}
					if (target.CompareTag ("Enemy")) {
						// Example: with mDamage 130, an enemy loses 100 on early progress and 65
						// once either unlock value reaches 11.
						if(SelectMapController.levelUnlock < 11 && SelectMapController.levelUnlockHard < 11){
							target.GetComponent<Enemy> ().hp -= mDamage/1.3f;
						}else{
							target.GetComponent<Enemy> ().hp -= mDamage/2;
						}
						if (hasEffect) {
							// Removal is scheduled before parenting, so the explosion still
							// disappears after one second while it rides on the enemy.
							GameObject explosionObj = (GameObject)Instantiate (explosion, target.transform.position, this.transform.rotation);
							Destroy (explosionObj, 1);
							explosionObj.transform.parent = target.transform;
						}

						if (hasSlow) {
							GameObject _fre = (GameObject)Instantiate (frezze, target.transform.position, frezze.transform.rotation);
							_fre.transform.parent = target.transform;
							target.GetComponent<Enemy> ().slowEnemy (2.0f);
							Destroy (_fre,2);
						}

						if (hasBurning) {
							GameObject _burn = (GameObject)Instantiate (_burning, target.transform.position, _burning.transform.rotation);
							_burn.transform.parent = target.transform;
							target.GetComponent<Enemy> ().BurnEnemy (2.0f);
							Destroy (_burn,3);
						}

						if (hasBack) {
							target.GetComponent<Enemy> ().backEnemy (0.3f);
						}
						if (hasStun) {
							// The stun visual sits 60 units above the enemy.
							GameObject _stun = (GameObject)Instantiate (stunOb, new Vector3 (target.transform.position.x, target.transform.position.y + 60, target.transform.position.z), stunOb.transform.rotation);
							_stun.transform.parent = target.transform;
							target.GetComponent<Enemy> ().StunEnemy (1f);
							Destroy (_stun, 1);
						}
						if (hasDestroy) {
							Destroy (this.gameObject);
						}
					}
				}
			}else{
				// The homing target is gone, so the projectile removes itself instead of idling.
				Destroy(this.gameObject);
			}
		}
	}
	void OnTriggerEnter2D (Collider2D collider){
		if (collider.CompareTag ("Enemy")) {
			if(SelectMapController.levelUnlock < 11 && SelectMapController.levelUnlockHard < 11){
				collider.GetComponent<Enemy> ().hp -= mDamage/1.3f;
			}else{
				collider.GetComponent<Enemy> ().hp -= mDamage/2;
			}
			if (hasEffect) {
				GameObject explosionObj = (GameObject)Instantiate (explosion, collider.transform.position, this.transform.rotation);
				Destroy (explosionObj, 1);
				explosionObj.transform.parent = collider.transform;
			}
			if (hasSlow) {
				GameObject _fre = (GameObject)Instantiate (frezze, collider.transform.position, frezze.transform.rotation);
				_fre.transform.parent = collider.transform;
				collider.GetComponent<Enemy> ().slowEnemy (2.0f);
				Destroy (_fre,2);
			}

			if (hasBack) {
				collider.GetComponent<Enemy> ().backEnemy (0.3f);
			}
			if (hasStun) {
				GameObject _stun = (GameObject)Instantiate (stunOb, new Vector3(collider.transform.position.x,collider.transform.position.y + 60,collider.transform.position.z), stunOb.transform.rotation);
				_stun.transform.parent = collider.transform;
				collider.GetComponent<Enemy> ().StunEnemy (1f);
				Destroy (_stun, 1);
			}
			// Destroy takes effect only at the end of the frame, so the burning block below still
			// runs when hasDestroy is set.
			if (hasDestroy) {
				Destroy (this.gameObject);
			}
			if (hasBurning) {
				GameObject _burn = (GameObject)Instantiate (_burning, collider.gameObject.transform.position, _burning.transform.rotation);
				_burn.transform.parent = collider.gameObject.transform;
				collider.gameObject.GetComponent<Enemy> ().BurnEnemy (2.0f);
				Destroy (_burn,3);
			}
		}
		// Props take half damage and get no status effects.
		if (collider.CompareTag ("Props")) {
			collider.GetComponent<PropMap>().HurtDamage(mDamage/2);
			if(hasDestroy){
				Destroy(this.gameObject);
			}
		}
	}
}
