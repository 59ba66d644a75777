/*
 * Shows its text in the shared TooltipPanel on pointer enter or select, and hides it on exit or
 * deselect. Hiding is unconditional, so leaving any trigger hides whatever tooltip is showing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipTrigger : MonoBehaviour, 
		IPointerEnterHandler,
		IPointerExitHandler,
		ISelectHandler,
		IDeselectHandler {

	[TextArea(3, 10)]
	public string text;

	public void OnPointerEnter(PointerEventData eventData) {
		StartHover();
	}

	public void OnSelect(BaseEventData eventData) {
		StartHover();
	}

	public void OnPointerExit(PointerEventData eventData) {
		StopHover();
	}

	public void OnDeselect(BaseEventData eventData) {
		StopHover();
	}

	private void StartHover() {
		TooltipPanel.Instance.ShowTooltip(text);
	}

	private void StopHover() {
		TooltipPanel.Instance.HideTooltip();
	}

}
