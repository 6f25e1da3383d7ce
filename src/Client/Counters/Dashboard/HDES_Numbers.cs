/*
 * Holds two Inspector-assigned sprite arrays, one for infraction numbers and one for panel
 * numbers.
 */
using UnityEngine;

public class HDES_Numbers : MonoBehaviour
{
	public Sprite[] InfractionNumbers;
	public Sprite[] PanelNumbers;
}
