/*
 * Positions a held weapon each frame from a weighted blend of its anchors, and plays the firing
 * effects. UpdateIK must be called repeatedly. Its first call only starts Initialize, which
 * initializes every anchor, waits for the frame's end and then captures their IK offsets. Later
 * calls blend the anchors' poses and pass ikWeight on to each anchor. Fire plays the reload
 * animation and starts two separate coroutines: one for the screen flash, camera kick and muzzle
 * flash, and one that spawns a pooled shell casing after a delay.
 */
using UnityEngine;
using System.Collections;

public class CharacterWeapon : MonoBehaviour {

	public Animator animator;
	public WeaponAnchor[] anchors;
	public float muzzleOffset;
	public Animation anim;
	public Animator muzzleFlash;
	public SoundCollection sounds;
	public Transform shellPosition;
	public RecycleableObject shell;
	public float shellEjectionTime;
	public float shellEjectionVelocity;
	public bool ejectShellUp;
	
	protected float _ikWeight;
	/// <summary>
	/// Kept within 0 to 1. At 0 the weapon snaps fully to the blended anchor pose, and at 1 it
	/// keeps its current pose.
	/// </summary>
	public float ikWeight {
		get{ return _ikWeight; }
		set{ _ikWeight = Mathf.Clamp( value, 0f, 1f ); }
	}

	protected Transform _transform;

	protected bool _initialized;

	// Use this for initialization
	void Awake() {
		_transform = transform;

		muzzleFlash.gameObject.SetActive( false );

		// Pool of four shell casings, which OnDestroy releases.
		shell.CreateRecycler( 4 );

		_TEMP_IL2CPPAnimationFix.AddAnimation(anim);

		sounds.LoadToManager();
	}

	void OnDestroy() {
		shell.DestroyRecycler();

		sounds.UnloadFromManager();
	}

	public void UpdateIK() {
		// _initialized is set inside Initialize before its first yield, so a call during the
		// waiting frame does not start a second coroutine.
		if( !_initialized ) {
			StartCoroutine( Initialize() );

			return;
		}
		
		if( anchors.Length == 0 ) {
			return;
		}
		
		// The total weight turns each anchor's weight into its share of the blend.
		float sumWeight = 0f;
		
		for( int i=0; i<anchors.Length; i++ ) {
			sumWeight += anchors[i].weightValue;
		}
		
		// Starts from the first anchor's pose and folds the others in by running weighted lerps.
		Vector3 ikPosition = anchors[0].weaponPosition;
		Quaternion ikRotation = anchors[0].weaponRotation;
		
		float normedWeight = anchors[0].weightValue / sumWeight;
		
		for( int i=1; i<anchors.Length; i++ ) {
			// Example with three anchors of weight 1: step 1 gives weight 1 blended so far and lerp
			// 1/2; step 2 gives 2 and lerp 1/3, so each anchor ends with a third.
			float divNormWeight = normedWeight*sumWeight;

			// An anchor of zero weight adds nothing, so when every weight is zero the first anchor's
			// pose is kept rather than NaN.
			float normedLerp = anchors[i].weightValue > 0f ? anchors[i].weightValue / (divNormWeight + anchors[i].weightValue) : 0f;
			
			ikPosition = Vector3.Lerp( ikPosition, anchors[i].weaponPosition, normedLerp );
			ikRotation = Quaternion.Lerp( ikRotation, anchors[i].weaponRotation, normedLerp );
				
			normedWeight += anchors[i].weightValue / sumWeight;
		}
		
		// The lerp factor is 1 - ikWeight. With ikWeight 0.25 the weapon moves 75% of the way to
		// the blended pose this frame.
		_transform.position = Vector3.Lerp( _transform.position, ikPosition, 1f - _ikWeight );
		_transform.rotation = Quaternion.Lerp( _transform.rotation, ikRotation, 1f - _ikWeight );
		
		for( int i=0; i<anchors.Length; i++ ) {
			anchors[i].UpdateIK( animator, _ikWeight );
		}
	}

	public void Fire( Vector3 dir ) {
		anim.Play( "reload" );
		StartCoroutine( MuzzleFlash( dir ) );

		StartCoroutine( ShellEjection() );

		SFXManager.PlaySound( "bullet_fire" );
	}

	protected IEnumerator Initialize() {

		_initialized = true;
		
		for( int i=0; i<anchors.Length; i++ ) {
			anchors[i].Initialize( animator, _transform );
		}
		
		// Offsets are captured at the end of the frame, after every anchor has been initialized.
		yield return new WaitForEndOfFrame();
		
		for( int i=0; i<anchors.Length; i++ ) {
			anchors[i].CaptureIKOffset();
		}
	}

	protected IEnumerator MuzzleFlash( Vector3 dir ) {
		if( muzzleFlash == null ) {
			yield break;
		}

		// The screen flash comes first. The camera kick and the visible flash follow 0.06 s later,
		// and the flash object is hidden again 0.34 s after that.
		CameraScreenFlash.Flash( 0.03f );

		yield return new WaitForSeconds( 0.06f );
		
		CameraSpring.AddForce( dir );

		muzzleFlash.gameObject.SetActive( true );
		
		muzzleFlash.Play( "Fire" );
		
		yield return new WaitForSeconds( 0.34f );
		
		muzzleFlash.gameObject.SetActive( false );
	}

	protected IEnumerator ShellEjection() {
		if( shell == null ) {
			yield break;
		}

		yield return new WaitForSeconds( shellEjectionTime );

		// The casing spawns at the shell point, offset by -3 on world z.
		RecycleableObject s = shell.GetNext( shellPosition.position + new Vector3( 0f, 0f, -3f ), shellPosition.rotation );

		// The casing is thrown either along the shell point's up axis or along its negative right
		// axis, at shellEjectionVelocity.
		Vector3 v = ejectShellUp ? shellPosition.up * shellEjectionVelocity : shellPosition.right * -shellEjectionVelocity;

		s.GetComponent<Rigidbody>().velocity = v;
		// Random spin of 10 to 15 radians per second about a random axis.
		s.GetComponent<Rigidbody>().angularVelocity = Random.onUnitSphere * Random.Range( 10f, 15f );
		
		// The casing is returned to the pool 20 s after it was thrown.
		yield return new WaitForSeconds( 20f );
		
		if( s != null ) {
			s.Free();
		}
	}
}
