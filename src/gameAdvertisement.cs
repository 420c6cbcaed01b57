/*
 * Each time it is enabled it picks one random index and shows that entry's icon and name; the
 * download button opens the link at the same index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class gameAdvertisement : MonoBehaviour
{
    public Image OtherSprite;
    public Sprite[] icons;
    public string[] links;
    public string[] gNames;
    public Text gameName;
    int linkNo;
    string actualLink;
    private void OnEnable()
    {
        linkNo = Random.Range(0, links.Length);
        OtherSprite.sprite = icons[linkNo];
        actualLink = links[linkNo];
        gameName.text = gNames[linkNo] +" Game";
    }

    public void DownloadBtn() {
        Application.OpenURL(actualLink);
    }
}
