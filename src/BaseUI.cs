/*
 * Keeps one menu visible at a time, with a back stack: open hides the current menu and pushes it,
 * close pops the previous one and shows it, and closeAll empties the stack and hides everything.
 * The close button is shown only while the stack holds a menu, and the quit button only while it
 * is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseUI : MonoBehaviour {
	public UIButton quitBtn;
	public UIButton closeBtn;
	protected Menu _menu;
	protected Stack<Menu> pop = new Stack<Menu>();
	
	public void open(Menu menu){
		Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
		
		if (_menu) {
			pop.Push(_menu);	
		}
		if (closeBtn) {
			closeBtn.gameObject.SetActive(pop.Count > 0);
		}
		if (quitBtn) {
			quitBtn.gameObject.SetActive(pop.Count == 0);	
		}
		if (_menu) {
			_menu.gameObject.SetActive(false);	
		}
		_menu = menu;
		_menu.gameObject.SetActive(true);
	}
	
	public void close(){
		Menu tmp = null;
		if (pop.Count > 0) {
			tmp = pop.Pop();	
		}
		
		if (quitBtn) {
			quitBtn.gameObject.SetActive(pop.Count == 0);
		}
		if (closeBtn) {
			closeBtn.gameObject.SetActive(pop.Count > 0);	
		}
		
		if (_menu) {
			_menu.gameObject.SetActive(false);	
		}
		
		// With an empty stack tmp stays null, so close then leaves no menu shown.
		_menu = tmp;
		if (_menu) {
			_menu.gameObject.SetActive(true);	
		}
	}
	
	public void closeAll(){
		pop.Clear();
		if (_menu) {
			_menu.gameObject.SetActive(false);
		}
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		_menu = null;
	}
}
