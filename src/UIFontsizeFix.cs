/*
 * Component that holds a private label reference and has no behaviour.
 */
using UnityEngine;

public class UIFontsizeFix : MonoBehaviour {

    private UILabel label; 
}
