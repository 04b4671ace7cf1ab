using System.Collections;
using UnityEngine;

/// <summary>
/// The coin and the jewel particle systems (kind 1 and kind 0). A payout emits its particles at
/// particlePosition and carries them to Target, the matching counter. Particles from a world
/// object (direct) fly at once; those from a banner burst out first.
/// </summary>
public class CoinParticle : MonoBehaviour
{
    public static Vector3 particlePosition;
    public static bool direct;

    static CoinParticle jewelParticle;
    static CoinParticle coinParticle;

    /// <summary>
    /// 0 jewels, 1 coins, as CallNonStaticEmission numbers them.
    /// </summary>
    public int kind;
    public Transform Target;

    IEnumerator flight;

    void Awake()
    {
        if (kind == 0)
            jewelParticle = this;
        else
            coinParticle = this;
    }

    void OnDestroy()
    {
        if (jewelParticle == this)
            jewelParticle = null;
        if (coinParticle == this)
            coinParticle = null;
    }

    /// <summary>
    /// Kind 0 emits jewels, 1 coins and 2 both, amount of each.
    /// </summary>
    public static void CallNonStaticEmission(int amount, int kind)
    {
        if (kind == 0 || kind == 2)
            jewelParticle.Emission(amount);
        if (kind == 1 || kind == 2)
            coinParticle.Emission(amount);
    }

    void Emission(int amount)
    {
        if (flight != null)
            StopCoroutine(flight);
        transform.position = particlePosition;
        GetComponent<ParticleSystem>().Emit(amount);
        flight = FlyToTarget(direct);
        StartCoroutine(flight);
    }

    /// <summary>
    /// The particles simulate in local space, so moving the system carries them to Target; they
    /// are cleared on arrival.
    /// </summary>
    IEnumerator FlyToTarget(bool directFlight)
    {
        if (!directFlight)
            yield return new WaitForSeconds(0.3f);

        Vector3 start = transform.position;
        for (float t = 0f; t < 0.5f; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(start, Target.position, t / 0.5f);
            yield return null;
        }
        transform.position = Target.position;
        GetComponent<ParticleSystem>().Clear();
        flight = null;
    }
}
