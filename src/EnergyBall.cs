/*
 * A collectible energy orb spawned by a turret. It stays invisible for 1.5 s, then faces the
 * camera and bobs in place until Tapped or Release flies it to a fixed point. There it notifies
 * the turret and returns to its pool. Tweens are cancelled on disable so a pooled orb starts
 * clean.
 */
using UnityEngine;
using System.Collections;

public class EnergyBall : MonoBehaviour
{
    private TurretController myGenerator;
    private GameObject prefab;
    private LTDescr tween;

    void Start ()
    {

    }

    public void Init(TurretController turret, GameObject pref)
    {
        prefab = pref;
        myGenerator = turret;
        // Starts fully transparent. show uses the alpha to tell whether it has already run.
        GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 0 );
        StartCoroutine("startTimer");
    }

    IEnumerator startTimer()
    {
        yield return new WaitForSeconds( 1.5f );

        show();
    }

    private void show()
    {
        // Guards against a second bob tween when Tapped runs before the 1.5 s timer. The timer's
        // later show call then returns here.
        if ( GetComponent<SpriteRenderer>().color.a > 0.5 )
        {
            return;
        }

        GetComponent<SpriteRenderer>().color = new Color( 1f, 1f, 1f, 1f );
        transform.rotation = PositionChanger.CamRotation;
        float moveDuration = 1f;


        // Bobs 0.1 units back along its own up axis and returns, looping every second each way.
        Vector3 forwardDirection = transform.up * 0.1f;
        Vector3 pos = transform.position - forwardDirection;
        tween = LeanTween.move( gameObject, pos, moveDuration ).setLoopPingPong();
    }

    public void Tapped()
    {
        // A tap before the timer still makes the orb visible before it flies off.
        show();

        Release();
    }

    public void Release()
    {
        myGenerator.anim.Play( "idle" );
        SoundControl.Instance.PlayBattleSounds( SoundsType.GeneratorEnergyCollectSound );

        if ( tween != null )
        {
            LeanTween.cancel( tween.uniqueId );
        }

        float  duration = 0.3f;
        // Fixed world-space collection point shared by every orb.
        Vector3 destination = new Vector3( -8.2f, 2f, 5f );

        LeanTween.move( gameObject, destination, duration ).setOnComplete( () =>
        {
            myGenerator.EnergyRealised();
            FastPoolManager.GetPool( prefab, true ).FastDestroy( gameObject );
        });
    }

    private void OnDisable()
    {
        // Removes every tween on this object, so a reused pooled orb does not inherit old moves.
        LeanTween.cancel( gameObject );
    }

    private void OnDestroy()
    {
        prefab = null;
    }
}
