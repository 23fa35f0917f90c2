/*
 * Spawns a mob's visual effects. Init turns the name lists of a MobFxInformation into prefabs
 * loaded from Resources under "Prefab/FX/", and attaches a blob shadow and a danger-sign particle
 * system to the mob. The public AI* methods then pick one prefab at random per event and
 * instantiate it at the mob or on one of its bones. Init must run before the event methods, and
 * the bones must be set before any decapitation, since those effects are parented to them.
 */
using UnityEngine;
using System.Collections;

public class FXController : MonoBehaviour {
	/// <summary>
	/// One array per event kind, filled by Init with one entry per configured name; an entry is
	/// null when Resources finds no GameObject of that name.
	/// </summary>
	GameObject[] deathFxPrefabs,decapitFxPrefabs,decapitRAFxPrefabs,decapitLAFxPrefabs,hurtFxPrefabs,projectileFxPrefabs,kissFxPrefabs;
	MobInformation.MobFxInformation fxInfo;
	ParticleSystem dangerGizmo;

	/// <summary>
	/// Parents for the decapitation effects: the neck for AIDeath, and the left and right arm for
	/// decapitArm.
	/// </summary>
	public Transform neckBone;
	public Transform laBone;
	public Transform raBone;

	bool isOnLowDevice = false;

	void Awake(){
	}

    public void SetHeadBone(Transform bone) {
        neckBone = bone;
    }

    public void SetLABone(Transform bone) {
        laBone = bone;
    }

    public void SetRABone(Transform bone) {
        raBone = bone;
    }
	
	/// <summary>
	/// The six main name arrays are read without a null check, so info must supply each of them;
	/// only the kiss list may be null or empty, which leaves kissFxPrefabs null so NurseKiss does
	/// nothing.
	/// </summary>
	public void Init(MobInformation.MobFxInformation info){
		
		fxInfo = info;
		//Generic prefabs
		deathFxPrefabs = new GameObject[fxInfo.deathFxPrefabNames.Length];
		int i = 0;
		foreach(string s in fxInfo.deathFxPrefabNames){
			deathFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
		}
		decapitFxPrefabs = new GameObject[fxInfo.decapitFxPrefabNames.Length];
		i = 0;
		foreach(string s in fxInfo.decapitFxPrefabNames){
			decapitFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
		}

		decapitLAFxPrefabs = new GameObject[fxInfo.decapitLAFxPrefabNames.Length];
		i = 0;
		foreach(string s in fxInfo.decapitLAFxPrefabNames){
			decapitLAFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
		}
		
		decapitRAFxPrefabs = new GameObject[fxInfo.decapitRAFxPrefabNames.Length];
		i = 0;
		foreach(string s in fxInfo.decapitRAFxPrefabNames){
			decapitRAFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
		}

		hurtFxPrefabs = new GameObject[fxInfo.hurtFxPrefabNames.Length];
		i = 0;
		foreach(string s in fxInfo.hurtFxPrefabNames){
			hurtFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
		}

		projectileFxPrefabs = new GameObject[fxInfo.projectileFxPrefabNames.Length];
		i = 0;
		foreach(string s in fxInfo.projectileFxPrefabNames){
			projectileFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
		}
		if(fxInfo.kissFxPrefabNames!=null&&fxInfo.kissFxPrefabNames.Length>0){
			i = 0;
			kissFxPrefabs = new GameObject[fxInfo.kissFxPrefabNames.Length];
			foreach(string s in fxInfo.kissFxPrefabNames){
				kissFxPrefabs[i] = Resources.Load("Prefab/FX/"+s) as GameObject; i++;
			}
		}
		
		//Blob shadow
		if(isOnLowDevice==false){
			if(fxInfo.blobShadowName!=string.Empty){
				GameObject blobShadowPrefab = Resources.Load("Prefab/FX/"+fxInfo.blobShadowName) as GameObject;
				GameObject blobShadow = (GameObject)Instantiate(blobShadowPrefab,fxInfo.blobShadowLocalPosition,Quaternion.identity);

				if(blobShadow!=null){
					// The position given to Instantiate is in world space, so after parenting it
					// is set again as a local offset from the mob, then the shadow is turned 90
					// degrees about X.
					blobShadow.transform.parent = transform;
					blobShadow.transform.localPosition = fxInfo.blobShadowLocalPosition;
					blobShadow.transform.Rotate(90,0,0);
				}
			}
		}
		
		if(fxInfo.dangerGizmoName!=string.Empty){
			GameObject dangerPrefab =  Resources.Load("Prefab/FX/"+fxInfo.dangerGizmoName) as GameObject;
			GameObject danger = (GameObject)Instantiate(dangerPrefab,Vector3.zero,Quaternion.identity);
			if(danger!=null){
				danger.transform.parent = this.transform;
				// The prefab's stored position becomes the sign's local offset from the mob, while
				// its rotation is copied as a world rotation.
				danger.transform.localPosition = dangerPrefab.transform.position;
				danger.transform.rotation = dangerPrefab.transform.rotation;
				dangerGizmo = danger.GetComponentInChildren<ParticleSystem>();
				// The particles are stopped right after creation, so the sign stays hidden until
				// playDangerGizmo runs.
				SendMessage("setCurrentDangerSign",danger);
				dangerGizmo.Stop();
			}				
		}
	}

	public void NurseKiss(){
		if(kissFxPrefabs!=null&&kissFxPrefabs.Length>0){
			Instantiate(kissFxPrefabs[UnityEngine.Random.Range(0,kissFxPrefabs.Length)],new Vector3(this.transform.position.x,this.transform.position.y+1,this.transform.position.z),Quaternion.identity);
		}
	}

	/// <summary>
	/// Returns the launch velocity that carries a body from source to target at the given elevation
	/// under scene gravity. With a flat distance of 10, no height difference, 30 degrees and g as
	/// 9.81: dir.y = 10·tan 30 ≈ 5.77, so the direction rises at 30 degrees, and speed =
	/// sqrt(10·9.81 / sin 60) ≈ 10.6.
	/// </summary>
	Vector3 BallisticVel(Transform target, Transform source, float angle)
	{
	    Vector3 dir = target.position - source.transform.position;                  // get target direction
	    float h = dir.y;  // get height difference
	    dir.y = 0;     
	    float dist = dir.magnitude;                                                 // get xz distance
	    float a = angle * Mathf.Deg2Rad;                                                     // convert angle to radians
	    dir.y = dist * Mathf.Tan(a);                                                         // set dir to the elevation angle
	    // A target 2 higher at 30 degrees adds 2/tan 30 ≈ 3.46 to the distance; a target far
	    // enough below drives it to zero or less, and the clamp to 0.05 keeps the square root
	    // defined.
	    dist += h / Mathf.Tan(a);                                                           // correct for small height differences
	    if (dist <= 0) {
	    	dist = 0.05f;
	    } 
	    float vel = Mathf.Sqrt(dist * Physics.gravity.magnitude / Mathf.Sin(2 * a));    // calculate velocity
	    return vel * dir.normalized;     
	}

	public void AIThrowsProjectile(){
		if (projectileFxPrefabs != null && projectileFxPrefabs.Length > 0) {
			GameObject bulletGo = (GameObject)Instantiate(projectileFxPrefabs[UnityEngine.Random.Range(0,projectileFxPrefabs.Length)],new Vector3(this.transform.position.x,this.transform.position.y+1.0f,this.transform.position.z),Quaternion.identity);
			// The prefab needs a Rigidbody and the scene an object tagged Player; the shot leaves
			// one unit above the mob at 30 degrees.
			bulletGo.rigidbody.velocity = BallisticVel(GameObject.FindWithTag("Player").transform,bulletGo.transform,30);
		} 
	}

	/// <summary>
	/// Torso hits spawn a hurt effect one unit above the mob; every other box type goes to
	/// decapitArm, with LEFT_ARM as 0 and anything else as the right arm.
	/// </summary>
	public void AIHurt(MobInformation.DamageBoxType boxType){
		if(boxType == MobInformation.DamageBoxType.TORSO){
			if(hurtFxPrefabs!=null&&hurtFxPrefabs.Length>0){
				Instantiate(hurtFxPrefabs[UnityEngine.Random.Range(0,hurtFxPrefabs.Length)],new Vector3(this.transform.position.x,this.transform.position.y+1.0f,this.transform.position.z),Quaternion.identity);
			}
		}
		else{
			decapitArm(boxType == MobInformation.DamageBoxType.LEFT_ARM ? 0 : 1);
		}
	}
	
	/// <summary>
	/// A decapitation parents its effect to neckBone at zero local offset, so it follows the neck;
	/// other deaths spawn a free effect 0.6 above the mob.
	/// </summary>
	public void AIDeath(AIDeathInfo deathInfo){
		if(deathInfo.decapit){
			if(decapitFxPrefabs!=null&&decapitFxPrefabs.Length>0){
				GameObject decapitFx = (GameObject)Instantiate(decapitFxPrefabs[UnityEngine.Random.Range(0,decapitFxPrefabs.Length)],Vector3.zero,Quaternion.identity);
				decapitFx.transform.parent = neckBone;
				decapitFx.transform.localPosition = Vector3.zero;
			}
		}else{
			if(deathFxPrefabs!=null&&deathFxPrefabs.Length>0){
				Instantiate(deathFxPrefabs[UnityEngine.Random.Range(0,deathFxPrefabs.Length)],new Vector3(this.transform.position.x,this.transform.position.y+0.6f,this.transform.position.z),Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Re-enabling the component stops the sign; before Init there is no gizmo and nothing happens.
	/// </summary>
	void OnEnable(){
		if(dangerGizmo!=null){
			dangerGizmo.Stop();	
		}
	}

	public void playDangerGizmo(bool b){
		if(b){
			dangerGizmo.Play();
		}else{
			dangerGizmo.Stop();
		}
	}

	/// <summary>
	/// Each call starts its own coroutine, so overlapping calls each stop the sign when their
	/// duration ends, and the earliest to end hides it.
	/// </summary>
	public void playDangerGizmo(float duration){
		StartCoroutine("PlayDangerOnTime",duration);
	}

	IEnumerator PlayDangerOnTime(float duration){
		dangerGizmo.Play();
		yield return new WaitForSeconds(duration);
		dangerGizmo.Stop();
	}

	/// <summary>
	/// Id 0 selects the left arm's prefabs and bone, any other value the right; the effect sits at
	/// the bone's origin.
	/// </summary>
	public void decapitArm(int id){
		GameObject[] prefabs = null;
		Transform armBone = null;
		if(id == 0){
			prefabs = decapitLAFxPrefabs;
			armBone = laBone;
		}else{
			prefabs = decapitRAFxPrefabs;
			armBone = raBone;
		}
		
		if(prefabs!=null&&prefabs.Length>0){
			GameObject decapitFx = (GameObject)Instantiate(prefabs[UnityEngine.Random.Range(0,prefabs.Length)],Vector3.zero,Quaternion.identity);
			decapitFx.transform.parent = armBone;
			decapitFx.transform.localPosition = Vector3.zero;
		}
	}
}
