/*
 * Groups UI references set in the inspector: a name, a progress slider with its value text, an
 * icon and a button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExchangeItem : MonoBehaviour
{

    public Text textName;

    public Slider progressBar;

    public Text progressValue;

    public Image imgIcon;

    public Button btnExchange;

}
