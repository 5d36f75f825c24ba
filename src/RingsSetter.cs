/*
 * Shows GameManager.rings in this object's Text, refreshing on enable and whenever
 * GameManager.OnChangeRings fires while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;

public class RingsSetter : MonoBehaviour {

    private Text myText;

    private void Awake()
    {
        myText = GetComponent<Text>();        
    }

    private void OnEnable()
    {
        // Awake runs before OnEnable, so myText is already set here.
        SetRings();
        GameManager.OnChangeRings += SetRings;
    }

    private void OnDisable()
    {
        GameManager.OnChangeRings -= SetRings;
    }

    private void SetRings()
    {
        myText.text = GameManager.rings.ToString();
    }
}
