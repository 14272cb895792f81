/*
 * Makes an object that is pushed sideways by its first hits and blows up on the next one. While
 * the hit counter lasts, Hit spends it through Push, which slides the object in the Move
 * coroutine. Once the counter is spent, Hit clears a square area and DoHit shows the flash and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Explosive : MonoBehaviour
{
	public GameObject flash;
	public int area=3;
	public int hits;
	public int moveDistance;

	protected int _remainingHits;
	protected bool _moving;
	
	void Start ()
	{
		_remainingHits = hits;
	}

	public void Hit (Vector3 hitPos)
	{
		if (_remainingHits > 0) {
			Push (hitPos);
			return;
		}

		// This is the square's half-diagonal, so area 3 gives about 4.24 and the sphere query
		// reaches the corners. The axis test below then trims the result to the square.
		float radius = Mathf.Sqrt (area * area + area * area);

		Vector3 pos = transform.position;
		Collider[] colliders = Physics.OverlapSphere (pos, radius);
		float maxDelta = area - 0.1f;

		for (int i=0; i<colliders.Length; i++) {
			Vector3 p = colliders [i].GetComponent<Collider> ().ClosestPointOnBounds (pos);

			if (Mathf.Abs (p.x - pos.x) > maxDelta || Mathf.Abs (p.y - pos.y) > maxDelta)
				continue;

			ZombieCollision zc = colliders [i].GetComponent<ZombieCollision> ();

			if (zc) {
				zc.Kill (pos, (p-pos).normalized*10);
			}
			else {
				DestructibleBox db = colliders [i].GetComponent<DestructibleBox> ();

				if (db) {
					db.Hit (true);
				}
			}
		}

		StartCoroutine (DoHit ());
	}

	public IEnumerator DoHit ()
	{
		flash.SetActive (true);

		float s = area * 2 + 1;
		flash.transform.localScale = new Vector3 (s, s, s);

		yield return new WaitForSeconds (0.15f);
		Destroy (gameObject);
	}

	protected void Push (Vector3 point)
	{
		// The hit is spent even while the object is moving, but no second slide starts.
		_remainingHits--;

		if (_moving)
			return;

		Vector3 diff = transform.InverseTransformPoint (point);
		// The object moves away from the side that was hit: a hit left of centre in local space
		// gives +moveDistance.
		int dist = diff.x < 0 ? moveDistance : -moveDistance;


		Ray ray = new Ray (transform.position, new Vector3 (dist > 0 ? 1 : -1, 0, 0));
		RaycastHit hit;

		if (Physics.Raycast (ray, out hit, Mathf.Abs (dist))) {
			// A blocker shortens the slide to whole units, so moveDistance 3 with a wall at 1.7
			// moves the object 1.
			dist = dist > 0 ? (int) hit.distance : -(int) hit.distance;
		}

		if (dist == 0)
			return;

		StartCoroutine (Move (dist));
	}

	protected IEnumerator Move (int distance)
	{
		_moving = true;

		Transform trans = transform;
		Vector3 start = trans.position;
		Vector3 end = trans.position + new Vector3 (distance, 0, 0);

		// The slide takes a quarter second per unit. Because t falls from 1 to 0, t*t makes the
		// slide start fast and slow to a finish.
		float time = Mathf.Abs (distance) * 0.25f;
		float target = Time.time + time;

		GetComponent<Rigidbody> ().isKinematic = true;
		GetComponent<Collider> ().isTrigger = true;

		while (Time.time < target) {
			float t = (target - Time.time) / time;
			trans.position = Vector3.Lerp (end, start, t * t);
			yield return 0;
		}

		trans.position = end;

		GetComponent<Rigidbody> ().isKinematic = false;
		GetComponent<Collider> ().isTrigger = false;
		GetComponent<Rigidbody> ().WakeUp ();
		_moving = false;
	}
}
