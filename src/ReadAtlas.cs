using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Plays death frames cut from one texture, using the sprite nodes of an XML atlas.
/// </summary>
public class ReadAtlas : MonoBehaviour {

    public TextAsset xmlFile;
    public Texture2D deathFile;
    public Sprite deathFileSprite;
    public SpriteRenderer PlayerDeathScreen;
    public Sprite PlayerDeathScreenGUITexture;
    int imgNr = 0;
    XmlNodeList sprites;

    // Use this for initialization
    void Start () {
        XmlDocument docu = new XmlDocument();
        docu.LoadXml(xmlFile.text);
        sprites = docu.SelectNodes("//sprite");
        StartCoroutine(PlayDeathAnim());
    }
	
	IEnumerator PlayDeathAnim () {

        Debug.Log(sprites[imgNr].Attributes.Item(0).Value);
        // Attributes are read by position, so XML attribute order matters: 1 is x, 2 y from the
        // top, 3 width, 4 height. Rect y counts from the bottom: on a 1024-high texture, y 0 and
        // height 200 give 824. At least one sprite node is required.
        Sprite frame = Sprite.Create(deathFile, new Rect(int.Parse(sprites[imgNr].Attributes.Item(1).Value), deathFile.height - int.Parse(sprites[imgNr].Attributes.Item(2).Value) - int.Parse(sprites[imgNr].Attributes.Item(4).Value), int.Parse(sprites[imgNr].Attributes.Item(3).Value), int.Parse(sprites[imgNr].Attributes.Item(4).Value)), new Vector2(0.5f, 0.5f), 100);
        yield return new WaitForSeconds(0.5f);
        PlayerDeathScreen.sprite = frame;
        imgNr++;
        // Each frame starts a new coroutine, so every frame shows 0.5 s after the last.
        if (imgNr < sprites.Count)
            StartCoroutine(PlayDeathAnim());
    }
}
