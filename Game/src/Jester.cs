/*
 * Plays the sound and character animation for each gesture. Every public gesture method first
 * plays its sound, then either crossfades the Animator to the state of that name or sets the
 * trigger of that name, as CanCrossFade decides. Start must run before these methods, since it
 * fetches the Animator and the SoundManager and sets the crossfade defaults.
 */
using UnityEngine;
using JalvoTra.Framework;

public class Jester : MonoBehaviour
{
    private ILog _logger;
    protected Animator animator;
    private SoundManager _soundManager;

    /// <summary>
    /// Start sets these to true and 0.1 seconds, replacing any values given before Start runs.
    /// </summary>
    public bool Crossfade { get; set; }
    public float CrossFadeDuration { get; set; }

    private void Awake()
    {
        _logger = LogManager.GetLogger( typeof( Jester ) );
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        animator.enabled = true;
        // The SoundManager is looked up by GameObject name, so a scene object named SoundManager
        // must exist.
        _soundManager = GameObject.Find( "SoundManager" ).GetComponent<SoundManager>();
        Crossfade = true;
        CrossFadeDuration = .1f;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Checks only layer 0: true when its current state has one of the six gesture names, so a
    /// crossfade can interrupt a gesture animation already running.
    /// </summary>
    private bool IsPlaying()
    {
        if ( animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "SwipeLeft" ) )
        {
            return true;
        }
        if ( animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "SwipeRight" ) )
        {
            return true;
        }
        if ( animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "SwipeUp" ) )
        {
            return true;
        }
        if ( animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "SwipeDown" ) )
        {
            return true;
        }
        if ( animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Tap" ) )
        {
            return true;
        }
        if ( animator.GetCurrentAnimatorStateInfo( 0 ).IsName( "Shake" ) )
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when crossfade is enabled and a gesture animation is already playing: the gesture then
    /// crossfades to the state by name. Otherwise it fires a trigger of the same name. The controller
    /// therefore needs both a state and a trigger for each gesture name.
    /// </summary>
    private bool CanCrossFade()
    {
        if ( Crossfade && IsPlaying() )
        {
            _logger.Debug( "Animation already playing and crossfade enabled playing with crossfade {0}", CrossFadeDuration );
            return true;
        }

        _logger.Debug( "No animation playing or crossfade disabled, playing with trigger" );
        return false;
    }

    /// <summary>
    /// The other five gesture methods follow the same pattern with their own sound and name.
    /// </summary>
    public void SwipeLeft()
    {
        _soundManager.PlaySwipeLeft();

        if ( CanCrossFade() )
        {
            // Crossfading by name goes straight to the state, letting a gesture interrupt one
            // still playing; a trigger relies on the controller's own transitions.
            animator.CrossFade( "SwipeLeft", CrossFadeDuration );
        }
        else
        {
            animator.SetTrigger( "SwipeLeft" );
        }
    }

    public void SwipeRight()
    {
        _soundManager.PlaySwipeRight();

        if ( CanCrossFade() )
        {
            animator.CrossFade( "SwipeRight", CrossFadeDuration );
        }
        else
        {
            animator.SetTrigger( "SwipeRight" );
        }
    }

    public void SwipeUp()
    {
        _soundManager.PlaySwipeUp();

        if ( CanCrossFade() )
        {
            animator.CrossFade( "SwipeUp", CrossFadeDuration );
        }
        else
        {
            animator.SetTrigger( "SwipeUp" );
        }
    }

    public void SwipeDown()
    {
        _soundManager.PlaySwipeDown();

        if ( CanCrossFade() )
        {
            animator.CrossFade( "SwipeDown", CrossFadeDuration );
        }
        else
        {
            animator.SetTrigger( "SwipeDown" );
        }
    }

    public void Tap()
    {
        _soundManager.PlayTap();

        if ( CanCrossFade() )
        {
            animator.CrossFade( "Tap", CrossFadeDuration );
        }
        else
        {
            animator.SetTrigger( "Tap" );
        }
    }

    public void Shake()
    {
        _soundManager.PlayShake();

        if ( CanCrossFade() )
        {
            animator.CrossFade( "Shake", CrossFadeDuration );
        }
        else
        {
            animator.SetTrigger( "Shake" );
        }
    }
}
