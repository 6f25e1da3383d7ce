using TellaDor.HUD;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Zenject;

/// <summary>
/// HD_E CPF digit script.
/// CPF
/// </summary>
public class HUD_E_CPFDigit : HWidget, ISubmitHandler, IMoveHandler, ISelectHandler, IDeselectHandler
{
	public Text numberLabel;
	public GameObject arrowGroup;
	public GameObject okInformation;

	public bool lastDigit;

	private int m_number;
	/// <summary>
	/// Gets or sets the number.
	/// </summary>
	/// <value>The number.</value>
	public int number { get {
			return m_number;
		} set {
			// Keeps the digit to 0–9 for non-negative input, so 10 becomes 0 and 23 becomes 3. A
			// negative value keeps its sign under C# remainder.
			m_number = value%10;
			numberLabel.text = m_number.ToString();
		} }

    public override void ApplyData(object data) { }
    public override void RefreshData(object data) { }
    
    /// <summary>
    /// Raises the submit event.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public void OnSubmit(BaseEventData eventData)
    {
		// Only the last digit starts CPF handling. ParentComponent must be an HCOM_CPFDigits, or
		// the cast throws.
		if(lastDigit)
      {
         ((HCOM_CPFDigits)ParentComponent).HandleCPF();
      }      
	}
	
	/// <summary>
	/// Raises the move event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnMove(AxisEventData eventData)
	{
      // Ignores moves while the component is disabled or the object is inactive.
      if(enabled && HUDTools.GetActive(gameObject))
      {
         switch (eventData.moveDir)
         {
            case MoveDirection.Up:
               number++;
               numberLabel.text = number.ToString();
               break;            
            case MoveDirection.Down:
               // Adding 9 steps down modulo 10 without going negative, so 0 becomes 9 and 5
               // becomes 4.
               number+=9;
               numberLabel.text = number.ToString();
               break;
         }
      }  
	}

	/// <summary>
	/// Raises the select event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnSelect(BaseEventData eventData)
	{
		arrowGroup.SetActive(true);
		if (lastDigit)	{
			// okInformation must carry a CanvasGroup, or this throws.
			okInformation.GetComponent<CanvasGroup> ().alpha = 1.0f;
		}
	}
	
	/// <summary>
	/// Raises the deselect event.
	/// </summary>
	/// <param name="eventData">Event data.</param>
	public void OnDeselect(BaseEventData eventData)
	{
		arrowGroup.SetActive (false);

		if (lastDigit) {
			okInformation.GetComponent<CanvasGroup> ().alpha = 0.0f;
		}
	}
}
