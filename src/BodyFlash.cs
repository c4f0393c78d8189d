/*
 * Briefly flashes a set of body sprites when the body is hit. Hit raises the shader's _FlashAmount
 * to 0.8 on each piece's material, and a coroutine resets it to 0 and _FlashColor to white after
 * 0.05 seconds. The materials are read from piecesOfBody on first use and cached, so the renderer
 * list must be filled before the first hit, and later edits to that list are not picked up.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyFlash : MonoBehaviour
{
    public List<SpriteRenderer> piecesOfBody;
    private List<Material> piecesOfBodyMaterial;

    public void Hit()
    {
        for (int i = 0; i < this.GetPiecesOfBody().Count; i++)
        {
            this.GetPiecesOfBody()[i].SetFloat("_FlashAmount", 0.8f);
        }
        base.StartCoroutine(this.DoActionHit(0.05f));
    }

    protected List<Material> GetPiecesOfBody()
    {
        if (this.piecesOfBodyMaterial == null)
        {
            this.piecesOfBodyMaterial = new List<Material>();
            for (int i = 0; i < this.piecesOfBody.Count; i++)
            {
                this.piecesOfBodyMaterial.Add(this.piecesOfBody[i].material);
            }
        }
        return this.piecesOfBodyMaterial;
    }

    protected void ResetPiecesOfBody()
    {
        for (int i = 0; i < this.GetPiecesOfBody().Count; i++)
        {
            this.GetPiecesOfBody()[i].SetColor("_FlashColor", Color.white);
            this.GetPiecesOfBody()[i].SetFloat("_FlashAmount", 0f);
        }
    }

    public virtual System.Collections.IEnumerator DoActionHit(float _time)
    {
        yield return new WaitForSeconds(_time);
        this.ResetPiecesOfBody();
    }
}
