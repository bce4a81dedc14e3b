/*
 * Moves keyboard focus on Tab. From the selected Selectable it goes right when a neighbour exists;
 * otherwise it goes down and then one step left from there. Start captures the EventSystem, and
 * init gives focus to a starting InputField.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NavigationTabulation : MonoBehaviour {

	private EventSystem system;
	private InputField IFdemarrage;
	private Selectable haut;
	private Selectable bas;
	private Selectable droite;
	private Selectable gauche;
	
	private bool initDone = false;

	// Use this for initialization
	void Start () {
		system = EventSystem.current;
	}
	
	// Update is called once per frame
	void Update () {
		tabulation();
	}
	
	public void init (InputField inInputFld){
		IFdemarrage = inInputFld;
		champ_getFocus();
	}
	
	public void champ_getFocus(){
			IFdemarrage.ActivateInputField();
	}
	
    public void tabulation(){
		// Tab does nothing unless the EventSystem has a selected object that carries a Selectable.
		if(Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject != null && system.currentSelectedGameObject.GetComponent<Selectable>() != null)
        {
			droite = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnRight();

			if(droite != null)
			{
				Select_GetFocus(droite);
			}
				else
			{
		        bas = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
		        
				if (bas != null)
				{
					Select_GetFocus(bas);
					
					// After moving down, the left neighbour of the new selection is taken, if any.
					// In a two-column form, Tab from a right-hand field therefore lands one step
					// left on the next row, not necessarily in the first column.
					gauche = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnLeft();
					
					if (gauche != null){
						Select_GetFocus(gauche);
					}
				}
			}
	   }
    }

	public void Select_GetFocus(Selectable position){
		InputField IF = position.GetComponent<InputField>();
		if (IF != null) IF.OnPointerClick(new PointerEventData (system));  //if it's an input field, also set the text caret

		system.SetSelectedGameObject(position.gameObject, new BaseEventData(system));
	}
}
