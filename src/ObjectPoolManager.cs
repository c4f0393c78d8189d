/*
 * Keeps one pool for each effect or text prefab, so repeated effects reuse inactive instances
 * instead of creating new ones. Start prewarms each pool with one inactive copy. Each getter
 * activates and returns the first instance that is inactive in the hierarchy, or else instantiates
 * a new one and adds it to the pool. Pools only grow. An instance becomes available again once it
 * is inactive, and deactivating it is left to the code that uses it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
    /// <summary>
    /// Each private list pairs with the public prefab declared below it, which is the template that
    /// pool clones.
    /// </summary>
    private List<GameObject> bombExplodeParticlePool = new List<GameObject>();
    public GameObject bombExplodeParticle;
    private List<GameObject> shipExplodeParticlePool = new List<GameObject>();
    public GameObject shipExplodeParticle;
    private List<GameObject> tumParticlePool = new List<GameObject>();
    public GameObject tumParticle;
    private List<GameObject> lightningBoltParticlePool = new List<GameObject>();
    public GameObject lightningBoltParticle;
    private List<RectTransform> gameTextPool = new List<RectTransform>();
    public RectTransform gameText;
    private List<GameObject> upgradeParticlePool = new List<GameObject>();
    public GameObject upgradeParticle;
    private List<GameObject> doubleDamageSpellPool = new List<GameObject>();
    public GameObject doubleDamageSpell;
    private List<GameObject> shieldSpellPool = new List<GameObject>();
    public GameObject shieldSpell;
	private void Start()
    {
        GameObject tempBS = GameObject.Instantiate(this.bombExplodeParticle);
        tempBS.SetActive(false);
        this.bombExplodeParticlePool.Add(tempBS);

        GameObject tempSS = GameObject.Instantiate(this.shipExplodeParticle);
        tempSS.SetActive(false);
        this.shipExplodeParticlePool.Add(tempSS);

        GameObject tempTum = GameObject.Instantiate(this.tumParticle);
        tempTum.SetActive(false);
        this.tumParticlePool.Add(tempTum);

        GameObject tempLB = GameObject.Instantiate(this.lightningBoltParticle);
        tempLB.SetActive(false);
        this.lightningBoltParticlePool.Add(tempLB);

        RectTransform tempGT = GameObject.Instantiate(this.gameText);
        // Parenting with worldPositionStays false keeps the prefab's local layout under the object
        // named UI. An active object with that name must exist in the scene.
        tempGT.transform.SetParent(GameObject.Find("UI").transform, false);
        tempGT.gameObject.SetActive(false);
        this.gameTextPool.Add(tempGT);

        GameObject tempUP = GameObject.Instantiate(this.upgradeParticle);
        tempUP.SetActive(false);
        this.upgradeParticlePool.Add(tempUP);

        GameObject tempDDS = GameObject.Instantiate(this.doubleDamageSpell);
        tempDDS.SetActive(false);
        this.doubleDamageSpellPool.Add(tempDDS);

        GameObject tempSS2 = GameObject.Instantiate(this.shieldSpell);
        tempSS2.SetActive(false);
        this.shieldSpellPool.Add(tempSS2);
    }

    public GameObject GetBombExplodeParticle()
    {
        foreach (GameObject obj in this.bombExplodeParticlePool)
        {
            // The first inactive instance is the one handed out; the scan is linear in the pool's
            // size.
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        // A new copy keeps the prefab's active state rather than being deactivated like the
        // prewarmed one, so it is returned ready to use.
        GameObject temp = GameObject.Instantiate(this.bombExplodeParticle);
        this.bombExplodeParticlePool.Add(temp);
        return temp;
    }

    public GameObject GetShipExplodeParticle()
    {
        foreach (GameObject obj in this.shipExplodeParticlePool)
        {
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        GameObject temp = GameObject.Instantiate(this.shipExplodeParticle);
        this.shipExplodeParticlePool.Add(temp);
        return temp;
    }

    public GameObject GetTumParticle()
    {
        foreach (GameObject obj in this.tumParticlePool)
        {
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        GameObject temp = GameObject.Instantiate(this.tumParticle);
        this.tumParticlePool.Add(temp);
        return temp;
    }

    public GameObject GetLightningBoltParticle()
    {
        foreach (GameObject obj in this.lightningBoltParticlePool)
        {
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        GameObject temp = GameObject.Instantiate(this.lightningBoltParticle);
        this.lightningBoltParticlePool.Add(temp);
        return temp;
    }

    public GameObject GetUpgradeParticle()
    {
        // Scale follows the camera zoom: orthographicSize 5 gives scale 1 and 10 gives scale 2.
        // Both the reused and the new instance get this scale.
        float s = Camera.main.orthographicSize / 5;
        foreach (GameObject obj in this.upgradeParticlePool)
        {
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                obj.transform.localScale = new Vector3(s, s, s);
                return obj;
            }
        }

        GameObject temp = GameObject.Instantiate(this.upgradeParticle);
        temp.transform.localScale = new Vector3(s, s, s);
        this.upgradeParticlePool.Add(temp);
        return temp;
    }

    public RectTransform GetGameText(Transform parent, string text, Color c)
    {
        foreach (RectTransform obj in this.gameTextPool)
        {
            // activeInHierarchy is false for a text whose parent is inactive, so a text still
            // parented under a hidden object counts as free and is reparented.
            if (!obj.gameObject.activeInHierarchy)
            {
                obj.gameObject.SetActive(true);
                obj.GetComponent<Text>().text = text;
                obj.GetComponent<Text>().color = c;
                // SetParent keeps the world position here, so localPosition and localScale are
                // reset right after it to place the text at the parent's origin at unit scale.
                obj.transform.SetParent(parent);
                obj.localPosition = Vector3.zero;
                obj.localScale = new Vector3(1, 1, 1);
                return obj;
            }
        }

        // New texts go straight under the given parent rather than under UI like the prewarmed
        // copy.
        RectTransform temp = GameObject.Instantiate(this.gameText);
        temp.GetComponent<Text>().text = text;
        temp.GetComponent<Text>().color = c;
        temp.transform.SetParent(parent);
        temp.localPosition = Vector3.zero;
        temp.localScale = new Vector3(1, 1, 1);
        this.gameTextPool.Add(temp);
        return temp;
    }

    public GameObject GetDoubleDamageSpell()
    {
        foreach (GameObject obj in this.doubleDamageSpellPool)
        {
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        GameObject temp = GameObject.Instantiate(this.doubleDamageSpell);
        this.doubleDamageSpellPool.Add(temp);
        return temp;
    }

    public GameObject GetShieldSpell()
    {
        foreach (GameObject obj in this.shieldSpellPool)
        {
            if (!obj.activeInHierarchy)
            {
                obj.SetActive(true);
                return obj;
            }
        }

        GameObject temp = GameObject.Instantiate(this.shieldSpell);
        this.shieldSpellPool.Add(temp);
        return temp;
    }
}
