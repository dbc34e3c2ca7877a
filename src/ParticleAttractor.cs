using UnityEngine;

/// <summary>
/// Treasure gold to object.
/// </summary>
public class ParticleAttractor : MonoBehaviour {

    /// <summary>
    /// Raised once all particles have reached this object. It is static, so every subscriber hears
    /// every attractor.
    /// </summary>
    public delegate void ClickAction();
    public static event ClickAction OnClicked;

    public float initDelayTime = 1f;

    public ParticleSystem particleSys;
    ParticleSystem.Particle[] particles;
    public float affectDistance;
    float sqrDist;


    // Cached references
    Transform thisTransform;

    // Speed of attraction
    public float attractSpeed;
    private bool activeAttract;
    float delayTime;

    public GameObject coinEffect;
    private GoldAmountUI goldTxtUI;
    private bool entry;
    private bool firstArrival;

    // Use this for initialization
    void Start()
    {
        // Cache Transform to avoid repeated calls
        thisTransform = transform;

        // Squared once so Update can compare against SqrMagnitude without taking a square root for
        // each particle.
        sqrDist = affectDistance * affectDistance;

        // Reused this array always when you want to access particles.
        particles = new ParticleSystem.Particle[100];
        // Limitation is "if a particle is created after GetParticles function is called, the particle will be lost."

        // Change to Idle initially
        CoinPlayAnimation("goldidle");

        GameObject txtGold = GameObject.Find("TxtGold");
        if (txtGold != null)
        {
            goldTxtUI = txtGold.GetComponent<GoldAmountUI>();
        }
    }

    void Update()
    {
        if (!activeAttract)
        {
            return;
        }

        if (delayTime > 0)
        {
            delayTime -= Time.deltaTime;
            return;
        }
        else
        {
            // entry makes the blow-up animation and the gold counter start only once per run,
            // after the delay. Stop clears it.
            if(!entry)
            {
                CoinPlayAnimation("gold_blow_up1");
                if (goldTxtUI != null)
                {
                    goldTxtUI.Play();
                }
                entry = true;
            }
        }

        float curSqrDist;
        int cntParticles = particleSys.GetParticles(particles);
        if (particles == null) return;
            // Paused so the system neither emits nor moves particles itself; only the loop below
            // moves them.
            particleSys.Pause();

        float delta = (attractSpeed * Time.deltaTime);
        int numFinished = 0;
        // Detect if a particle is within affecting distance
        // Particles will be attracted
        for (int i = 0; i < cntParticles; i++)
        {
            curSqrDist = Vector3.SqrMagnitude(thisTransform.position - particles[i].position);
            if (curSqrDist > sqrDist)
            {
                particles[i].position = Vector3.MoveTowards(particles[i].position, this.transform.position, delta);
            }
            else
            {
                ++numFinished;
                // Gold is added once per Play, when the first particle arrives, not once for each
                // particle.
                if (!firstArrival)
                {
                    firstArrival = true;
                    MainGameMenuB mgmb = GameObject.Find("MainPanel").GetComponent<MainGameMenuB>();
                    mgmb.AddTreasureGold();
                }
            }
        }
        // Apply the particle changes to the Particle System
        particleSys.SetParticles(particles, cntParticles);
        // Also true when there are no particles, so an empty system stops and fires OnClicked on
        // its first frame.
        if (numFinished == cntParticles)
        {
            Stop();
            StopEvent();
        }
    }

    public void Play()
    {
        activeAttract = true;
        delayTime = initDelayTime;
        // Cleared so the next run adds gold again.
        firstArrival = false;
    }

    public void Stop()
    {
        activeAttract = false;
        particleSys.Clear();

        // Change to Idle
        CoinPlayAnimation("goldidle");

        if (goldTxtUI != null)
        {
            goldTxtUI.Stop();
        }
        entry = false;
    }

    public void StopEvent()
    {
        if (OnClicked != null) 
        {
            OnClicked();
        }
    }

    void CoinPlayAnimation(string animname)
    {
        Animator coinEffectAnim = coinEffect.GetComponent<Animator>();
        coinEffectAnim.Play(animname);
    }
}
