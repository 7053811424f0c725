/*
 * Holds inspector-set references for a name image, an icon image and a count text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlateItem : MonoBehaviour
{

    public Image imgName;
    public Image imgIcon;
    public Text textNum;

}
