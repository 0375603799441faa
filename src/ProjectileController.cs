/*
 * Flies a pooled projectile along a quadratic Bézier curve from its spawn point, through a control
 * point, to where the target stood at Init. It keeps a roughly constant speed and turns its sprite
 * along the path. At the end it swaps the sprite for an explosion, deals area damage through
 * DBUnits, and returns to its pool a second later.
 */
using UnityEngine;
using System.Collections;

public class ProjectileController : MonoBehaviour
{
    private Transform thisTransform;
    private bool      moving;

    [SerializeField]
    private Vector3   endPosition;
    private Vector3   startPosition;
    private Vector3   curveCenter;

    [SerializeField]
    private float     speed;
    private float     currentTime;
    private float     curveLength;

    [SerializeField]
    private float     damage;


    [SerializeField]
    public string type;
    private float     distanceToEndPos;

    private DBUnits   DBUnitsScript;

    [SerializeField]
    public GameObject Image;

    [SerializeField]
    public GameObject Explosion;

    private GameObject thisPrefab;

    public bool readyToDestroy;

    Vector3 myVector;

    // Use this for initialization
    void Start ()
    {
        thisTransform = gameObject.transform;
	}

    void FixedUpdate()
    {
        if ( moving )
        {
            // Dividing by the estimated curve length turns speed into world units per second. A
            // curve of length 8 at speed 4 takes 2 s.
            currentTime += speed * Time.fixedDeltaTime / curveLength;

            // Explodes at the last stepped position once t reaches 1, not exactly at endPosition.
            if ( currentTime >= 1f )
            {
                Explode();
                return;
            }

            var newPos   = Beize( currentTime );
            // Points from the new position back to the current one. Its XZ angle sets the sprite's
            // in-plane rotation.
            var myVector = thisTransform.position - newPos;
            var angle    = Mathf.Atan2( myVector.z, myVector.x ) * Mathf.Rad2Deg;

            var rot        = Quaternion.AngleAxis( angle, Vector3.forward );
            var rotAngle   = rot.eulerAngles;
            // The 90° X rotation lays the sprite flat, and the computed angle spins it around the
            // resulting axis.
            var rotation   = Quaternion.Euler( 90, 0, rotAngle.z );


            // Moving halfway toward the target rotation each step smooths the turn.
            Image.transform.rotation = Quaternion.Lerp( Image.transform.rotation, rotation, 0.5f );

            thisTransform.position = newPos;
        }
    }

    Vector3 Beize( float time )
    {
        // Standard quadratic Bézier: (1−t)²·P0 + 2(1−t)t·P1 + t²·P2.
        Vector3 newPos = ( 1 - time ) * ( 1 - time ) * startPosition + 2 * ( 1 - time ) * time * curveCenter + time * time * endPosition;
        return newPos;
    }

    float BeizeLength()
    {
        Vector3 n1 = startPosition - endPosition;
        Vector3 n2 = startPosition - curveCenter;
        Vector3 n3 = curveCenter - endPosition;
        // Estimates arc length as the mean of the chord and the control polygon. Start (0,0,0),
        // control (3,0,4) and end (6,0,0) give (6 + 5 + 5) / 2 = 8.
        float length = ( n1.magnitude + n2.magnitude + n3.magnitude ) / 2;
        return length;
    }

    public void Init( Transform _enemyTransform, float _damage, DBUnits _script, Vector3 _curveCenter, string t, GameObject prefab )
    {
        thisPrefab       = prefab;
        type             = t;
        // Snapshot of the target's position; the projectile does not follow a moving target.
        endPosition      = _enemyTransform.position;
        damage           = _damage;
        DBUnitsScript    = _script;
        curveCenter      = _curveCenter;
        moving           = true;
        // Must be set before BeizeLength, which reads it.
        startPosition    = gameObject.transform.position;
        curveLength      = BeizeLength();
        currentTime      = 0f;
        Image.SetActive( true );
        Explosion.SetActive( false );
        PositionChanger.MovePosition( Image, 7 );
    }

    public void Explode()
    {
        Image.SetActive( false );
        Explosion.SetActive( true );
        DBUnitsScript.ApplyAreaDamage( thisTransform.position, damage, type );
        moving = false;
        readyToDestroy = true;
        // Leaves the explosion visible for 1 s before returning the object to the pool.
        StartCoroutine( FastDestroy() );
    }

    IEnumerator FastDestroy()
    {
        thisTransform.rotation = Quaternion.Euler( Vector3.zero );
        yield return new WaitForSeconds( 1f );
        FastPoolManager.GetPool( thisPrefab, true ).FastDestroy( gameObject );
    }

    private void OnDestroy()
    {
        thisPrefab = null;
    }
}
