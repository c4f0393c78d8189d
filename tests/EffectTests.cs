/*
 * Checks short-lived visuals: floating gold text, hit flashes, explosion and lightning lights, the
 * repeating aura, the spinning shield, and the pool's reuse of inactive objects. Each test starts
 * an effect, advances PlayerLoop by set times, then checks what has faded, been disabled or been
 * destroyed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EffectTests : SceneTest
{
    [Fact]
    public void FloatingTextFadesHidesAndIsReused()
    {
        GameManager.Instance.AddGold(10);
        // AddGold spawns a floating text reading "+" and the amount.
        Text floating = GameObject.Find("GameText(Clone)").GetComponent<Text>();
        Assert.Equal("+10", floating.text);
        PlayerLoop.Run(0.5f);
        // At 0.5 s alpha is about half. By 1.1 s the text has been disabled.
        Assert.Equal(0.5f, floating.color.a, 0.02f);
        PlayerLoop.Run(0.6f);
        Assert.False(floating.gameObject.activeInHierarchy);
        GameManager.Instance.AddGold(5);
        // The next AddGold reuses the same disabled text and resets its alpha to 1.
        Assert.Same(floating, GameObject.Find("GameText(Clone)").GetComponent<Text>());
        Assert.Equal(1f, floating.color.a);
    }

    [Fact]
    public void HitFoesFlashAndExplosionLightsFadeAndGo()
    {
        PlayerLoop.Run(2);
        Material body = Foe.bodyFlash.piecesOfBody[0].material;
        Foe.Hit(new BasicStats(0, 30, 0));
        // A hit sets the flash to 0.8, and it is back to 0 within 0.1 s.
        Assert.Equal(0.8f, body.GetFloat("_FlashAmount"));
        PlayerLoop.Run(0.1f);
        Assert.Equal(0f, body.GetFloat("_FlashAmount"));

        Foe.Hit(new BasicStats(0, 100000, 0));
        Transform explosion = GameObject.Find("ShipExplosion(Clone)").transform;
        PlayerLoop.Frame();
        // One frame after the explosion its light is between 4 and 5. By 1.2 s every child is
        // gone.
        Assert.InRange(explosion.GetChild(0).GetComponent<Light>().intensity, 4, 5);
        PlayerLoop.Run(1.2f);
        Assert.Equal(0, explosion.childCount);

        Click("LightningBolt");
        Transform bolt = GameObject.Find("LightningBoltEffect(Clone)").transform;
        PlayerLoop.Run(0.5f);
        Assert.Equal(0, bolt.childCount);
    }

    [Fact]
    public void AuraRepeatsItsEffectShieldSpinsAndPoolsReuseObjects()
    {
        // Level 3 unlocks both double damage and the shield.
        Reload((PlayerStatKey.iCurrentLevel, 3));
        Click("DoubleDamage");
        Click("Shield");
        GameObject first = GameObject.Find("AuraEffect(Clone)");
        Assert.NotNull(first);
        Quaternion spin = GameObject.Find("ShieldEffect(Clone)").transform.rotation;
        PlayerLoop.Run(2.1f);
        GameObject second = GameObject.Find("AuraEffect(Clone)");
        // A destroyed Unity object compares false, so the first aura is gone and a new one has
        // replaced it within 2.1 s.
        Assert.False(first);
        Assert.NotNull(second);
        Assert.NotEqual(spin, GameObject.Find("ShieldEffect(Clone)").transform.rotation);

        GameObject splash = ObjectPoolManager.Instance.GetTumParticle();
        splash.SetActive(false);
        // The pool hands back the inactive splash. While that splash is active, the next call
        // returns a different object.
        Assert.Same(splash, ObjectPoolManager.Instance.GetTumParticle());
        Assert.NotSame(splash, ObjectPoolManager.Instance.GetTumParticle());
    }
}
