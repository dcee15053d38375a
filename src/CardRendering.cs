using System.Collections.Generic;
using UnityEngine;

public class CardRendering : MonoBehaviour
{
    /// <summary>
    /// CardRendering is used in order to create images of cards from a 
    /// card prefab that contains the card, by disabling and enabling the
    /// cameras rendering the cards position on a image that can be used
    /// for displaying the card. The cards are stacked on top of each other
    /// because I am lazy and this works well enough.
    /// </summary>
    public List<RenderTexture> renderTextures;
    public static CardRendering instance;

    public GameObject sourceObject;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Always returns 0, so every card renders into the first render texture.
    /// </summary>
    private int GetInactiveRenderSlot()
    {
        return 0;
    }
    public class RenderedCard
    {
        public CardUIInfo card;
        public int renderSlot;
    }
    private GameObject CreateRenderer(RenderTexture rendTex, int slot, CardUIInfo cardInfo)
    {
        // Clones the hidden source rig under the same parent and activates it; the clone is never
        // destroyed here.
        var gm = Instantiate(sourceObject, sourceObject.transform.position, sourceObject.transform.rotation, sourceObject.transform.parent);
        gm.SetActive(true);
        gm.GetComponentInChildren<Camera>().targetTexture = rendTex;
        // Each slot's rig sits 100 units apart on x at y -400, so slots don't overlap.
        gm.transform.position = new Vector3(100 * slot, -400,0);
        var rp = Instantiate(cardInfo.cardArt, gm.transform.position, gm.transform.rotation, gm.transform);
        return gm;
    }
    public RenderTexture RenderCard(CardUIInfo cardInfo)
    {
        int slot = GetInactiveRenderSlot();
        // The returned texture is shared, so a later render into the same slot overwrites it.
        RenderTexture rendTex = renderTextures[slot];
        CreateRenderer(rendTex, slot, cardInfo);
        return rendTex;
    }

}
