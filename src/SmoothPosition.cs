/*
 * Moves a GUI texture from startPosition to endPosition after a delay. Awake places it at the
 * start, and Start runs a coroutine that waits waitTime seconds and then calls StartSmoothing.
 * From then on, Update eases x and y toward the end every frame with Mathf.SmoothDamp. The
 * smoothing flag is the only state the coroutine and Update share, and the two velocity fields
 * carry SmoothDamp's momentum from frame to frame.
 */
using System;

[Serializable] // Force Unity to serialize this gui element class
public class SmoothPosition : UnityEngine.MonoBehaviour
{
    public virtual void Awake()
    {
        // Only x and y are taken from startPosition and z keeps the transform's value; Vector3 is
        // a struct, so it must be read, changed and written back.
        UnityEngine.Vector3 position = transform.position;
        position.x = startPosition.x;
        transform.position = position;
        position = transform.position;
        position.y = startPosition.y;
        transform.position = position;
    }

    public virtual System.Collections.IEnumerator Start()
    {
        // Unity runs the returned enumerator as a coroutine, so the delay blocks neither Awake nor
        // Update.
        return new StartGenerator(this).GetEnumerator();
    }

    public virtual void StartSmoothing() // This function starts the actual smoothing
    {
        smoothing = true;
    }

    public virtual void Update()
    {
        // Once set, smoothing is never cleared here, so easing continues every frame and the
        // texture stays shown.
        if (smoothing)
        {
            guiTexture.enabled = true;
            // Each axis keeps its own velocity, passed by ref so SmoothDamp can carry it over
            // frames; the default smoothTime of 2 takes roughly two seconds to settle.
            float newPositionX = UnityEngine.Mathf.SmoothDamp(transform.position.x, endPosition.x, ref velocityX, smoothTime);
            float newPositionY = UnityEngine.Mathf.SmoothDamp(transform.position.y, endPosition.y, ref velocityY, smoothTime);
            UnityEngine.Vector3 position = transform.position;
            position.x = newPositionX;
            transform.position = position;
            position = transform.position;
            position.y = newPositionY;
            transform.position = position;
        }
    }

    public UnityEngine.Vector2 startPosition; // The GUI texture will start at this position
    public UnityEngine.Vector2 endPosition; // and come to rest at this position
    public float smoothTime; // The rate at which the icon eases into the screen

    public SmoothPosition()
    {
        smoothTime = 2.0F;
    }

    public float waitTime;

    private bool smoothing;
    private float velocityX;
    private float velocityY;

    [System.Serializable]
    internal sealed class StartGenerator : Boo.Lang.GenericGenerator<UnityEngine.WaitForSeconds>
    {
        internal SmoothPosition self;

        public StartGenerator(SmoothPosition self_)
        {
            self = self_;
        }

        public override System.Collections.Generic.IEnumerator<UnityEngine.WaitForSeconds> GetEnumerator()
        {
            return new Enumerator(self);
        }

        [System.Serializable]
        internal sealed class Enumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WaitForSeconds>, System.Collections.IEnumerator
        {
            internal SmoothPosition self;

            public Enumerator(SmoothPosition self_)
            {
                self = self_;
            }

            public override bool MoveNext()
            {
                // State 0 (default) yields a WaitForSeconds of waitTime and moves to state 2. When
                // resumed, state 2 starts smoothing and finishes, and state 1 returns false on any
                // later call.
                switch (_state)
                {
                    case 1:
                        {
                            return false;
                        }

                    case 2:
                        {
                            self.StartSmoothing();
                            YieldDefault(1);
                            return false;
                        }

                    default:
                        {
                            return Yield(2, new UnityEngine.WaitForSeconds(self.waitTime));
                        }
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
