/*
 * Runs the builder's in-game menu. Update toggles Open when this object's GUITexture is clicked,
 * and the opened and closed flags make the show and hide blocks run once per change. MainMenu
 * enables its buttons once per opening and hit-tests clicks. Its buttons open the ship screen for
 * save-as or load, save, exit, close, or start a new ship. Load, Save and ClosedShip are message
 * handlers; Save and ClosedShip only set flags, and Update acts on them once the ship screen's
 * component is disabled.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

	public BuilderCam cam;
	public bool Open;
	public GUIText title; // "Menu"
	public GUIText titleLine; // "Menu" under line
	public GameObject menuScreen; // Menu screen
	public GameObject shelf; // Shelf of parts
	public GameObject colorCircle; // Palette
	public GUIText menuText; // Menu text
	public GUITexture menuTexture; // Menu texture (and clickable button)
	// Screens, buttons and variables to use with them
	public bool mainScreen;
	/// <summary>
	/// Makes MainMenu enable its elements only once per opening; cleared whenever the menu or ship
	/// screen closes.
	/// </summary>
	public bool mainScreenOpened;
	public bool closed;
	public bool opened;
	public GUITexture mainSave;
	public GUITexture mainSaveNew;
	public GUITexture mainLoad;
	public GUITexture mainClose;
	public GUITexture mainExit;
	public GUITexture mainNew;
	public GUITexture yes;
	public GUITexture no;
	public Transform master;
	public BodySelector bodySelect;
	public BuilderOpening builderopen;

	public PartSaverScript saver;
	public bool shipScreenOpen;
	public shipLoadsScreen shipScreen;
	public bool closingShip;
	public bool saveShip;
	/// <summary>
	/// Slot number held between Save and the deferred save in Update.
	/// </summary>
	public int saveNum;

	public bool exit;

	void Start () {
	
	}

	/// <summary>
	/// Called from Update only while the menu is open, has finished opening, and no ship screen is
	/// shown.
	/// </summary>
	void MainMenu () {
		if (!mainScreenOpened) { // Define and set all GUI elements
			mainSave.enabled = true;
			mainSaveNew.enabled = true;
			mainLoad.enabled = true;
			mainClose.enabled = true;
			mainExit.enabled = true;
			mainNew.enabled = true;
			title.enabled = true;
			titleLine.enabled = true;
			mainSave.GetComponent<GUIText>().enabled = true;
			mainSaveNew.GetComponent<GUIText>().enabled = true;
			mainLoad.GetComponent<GUIText>().enabled = true;
			mainClose.GetComponent<GUIText>().enabled = true;
			mainExit.GetComponent<GUIText>().enabled = true;
			mainNew.GetComponent<GUIText>().enabled = true;
			mainScreenOpened = true;
        }
		// Mouse coordinates are offset by half the screen size before the pixelInset tests, so
		// button insets are measured from the screen centre. Each button is tested separately, so
		// overlapping buttons would all fire.
		if (Input.GetMouseButtonDown(0)) { // Main menu clicking
			if (Input.mousePosition.x - (Screen.width / 2) >= mainSave.pixelInset.x) {
				if (Input.mousePosition.x - (Screen.width / 2) <= mainSave.pixelInset.x + mainSave.pixelInset.width) {
					if (Input.mousePosition.y - (Screen.height / 2) >= mainSave.pixelInset.y) {
						if (Input.mousePosition.y - (Screen.height / 2) <= mainSave.pixelInset.y + mainSave.pixelInset.height) {
							// -1 means the ship has no slot yet, so the save-as screen opens;
							// otherwise Save is sent at once with 6.
							if (saver.shipSaveNum == -1) {
								shipScreen.gameObject.SetActive(true);
								shipScreen.enable = true;
								shipScreen.saveAs = true;
								shipScreen.load = false;
								mainScreen = false;
								shipScreenOpen = true;
                            } else {
								master.SendMessage("Save", 6);
								Open = false;
							}
						}
					}
				}
			}
			if (Input.mousePosition.x - (Screen.width / 2) >= mainSaveNew.pixelInset.x) {
				if (Input.mousePosition.x - (Screen.width / 2) <= mainSaveNew.pixelInset.x + mainSaveNew.pixelInset.width) {
					if (Input.mousePosition.y - (Screen.height / 2) >= mainSaveNew.pixelInset.y) {
						if (Input.mousePosition.y - (Screen.height / 2) <= mainSaveNew.pixelInset.y + mainSaveNew.pixelInset.height) {
							shipScreen.gameObject.SetActive(true);
							shipScreen.enable = true;
							shipScreen.saveAs = true;
							shipScreen.load = false;
							mainScreen = false;
							shipScreenOpen = true;
						}
					}
				}
			}
			if (Input.mousePosition.x - (Screen.width / 2) >= mainLoad.pixelInset.x) {
				if (Input.mousePosition.x - (Screen.width / 2) <= mainLoad.pixelInset.x + mainLoad.pixelInset.width) {
					if (Input.mousePosition.y - (Screen.height / 2) >= mainLoad.pixelInset.y) {
						if (Input.mousePosition.y - (Screen.height / 2) <= mainLoad.pixelInset.y + mainLoad.pixelInset.height) {
							shipScreen.gameObject.SetActive(true);
							shipScreen.enable = true;
							shipScreen.saveAs = false;
							shipScreen.load = true;
							mainScreen = false;
							shipScreenOpen = true;
						}
					}
				}
			}
			if (Input.mousePosition.x - (Screen.width / 2) >= mainExit.pixelInset.x) {
				if (Input.mousePosition.x - (Screen.width / 2) <= mainExit.pixelInset.x + mainExit.pixelInset.width) {
					if (Input.mousePosition.y - (Screen.height / 2) >= mainExit.pixelInset.y) {
						if (Input.mousePosition.y - (Screen.height / 2) <= mainExit.pixelInset.y + mainExit.pixelInset.height) {
							exit = true;
						}
					}
				}
			}
			if (Input.mousePosition.x - (Screen.width / 2) >= mainClose.pixelInset.x) {
				if (Input.mousePosition.x - (Screen.width / 2) <= mainClose.pixelInset.x + mainClose.pixelInset.width) {
					if (Input.mousePosition.y - (Screen.height / 2) >= mainClose.pixelInset.y) {
						if (Input.mousePosition.y - (Screen.height / 2) <= mainClose.pixelInset.y + mainClose.pixelInset.height) {
							Open = false;
						}
					}
				}
			}
			if (Input.mousePosition.x - (Screen.width / 2) >= mainNew.pixelInset.x) {
				if (Input.mousePosition.x - (Screen.width / 2) <= mainNew.pixelInset.x + mainNew.pixelInset.width) {
					if (Input.mousePosition.y - (Screen.height / 2) >= mainNew.pixelInset.y) {
						if (Input.mousePosition.y - (Screen.height / 2) <= mainNew.pixelInset.y + mainNew.pixelInset.height) {
							// New ship: closes the menu, restarts body selection, and resets
							// shipSaveNum so the next Save asks for a slot.
							Open = false;
							builderopen.bodySelect = true;
							builderopen.bodySelector.selected = false;
							builderopen.bodySelector.selecting = true;
							builderopen.bodySelector.opening = true;
							builderopen.bodySelector.typer = 0;
							builderopen.bodySelector.title.text = "";
							saver.shipSaveNum = -1;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Resetting mainScreenOpened makes the buttons enable again the next time the menu opens.
	/// </summary>
	void Load (int sel) { // Load ship
		master.SendMessage("Load", sel);
		shipScreen.enable = false;
		Open = false;
		shipScreenOpen = false;
		mainScreenOpened = false;
	}

	/// <summary>
	/// Only records the request; Update performs it once the ship screen has shut down.
	/// </summary>
	void Save (int sel) { // Confirmed save of ship
		saveShip = true;
		saveNum = sel;
	}

	void ClosedShip() {
		closingShip = true;
	}

	void Update () {
		// Keeps the background sized to the full screen, centred, even after a resize.
		menuScreen.GetComponent<GUITexture>().pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2f, Screen.width, Screen.height);
		// The toggle button is tested with raw mouse coordinates, unlike the centred tests in
		// MainMenu, and is ignored while a ship screen is open.
		if (Input.GetMouseButtonDown(0) && !shipScreenOpen) {
			if (Input.mousePosition.x >= GetComponent<GUITexture>().pixelInset.x) {
				if (Input.mousePosition.x <= GetComponent<GUITexture>().pixelInset.x + GetComponent<GUITexture>().pixelInset.width) {
					if (Input.mousePosition.y >= GetComponent<GUITexture>().pixelInset.y) {
						if (Input.mousePosition.y <= GetComponent<GUITexture>().pixelInset.y + GetComponent<GUITexture>().pixelInset.height) {
							if (!Open) {
								Open = true;
								mainScreen = true;
							} else {
								Open = false;
								mainScreen = false;
								// Clearing closed lets the hide block below run on this frame.
								closed = false;
								mainScreenOpened = false;
							}
						}
					}
				}
			}
		}
		// On the opening frame, closed is still true from the last close, so the ship screen
		// object is switched off once before the next block clears closed.
		if (Open && closed) { // If in menu, turn off ship screen
			shipScreen.gameObject.SetActive(false);
		}
		if (Open && !opened && !shipScreenOpen) { // Check if open and no screen is open
			menuScreen.SetActive(true);
			menuText.enabled = true;
			menuTexture.enabled = true;
			shelf.SetActive(false);
			colorCircle.SetActive(false);
			opened = true;
			closed = false;
			// Drops the builder camera's held part when the menu opens.
			cam.partScript = null;
		}
		if (!Open && !closed && !shipScreenOpen) { // Check if closed and no screen is open
			menuScreen.SetActive(false);
			menuText.enabled = true;
			menuTexture.enabled = true;
			shelf.SetActive(true);
			colorCircle.SetActive(true);
			closed = true;
			opened = false;
		}
		// Repeats every frame while a ship screen is shown, hiding the menu text and all main
		// buttons.
		if (shipScreenOpen) {
			menuScreen.SetActive(true);
			menuText.enabled = false;
			menuTexture.enabled = false;
			shelf.SetActive(false);
			colorCircle.SetActive(false);
			mainSave.enabled = false;
			mainSaveNew.enabled = false;
			mainLoad.enabled = false;
			mainClose.enabled = false;
			mainExit.enabled = false;
			mainNew.enabled = false;
			title.enabled = false;
			titleLine.enabled = false;
			mainSave.GetComponent<GUIText>().enabled = false;
			mainSaveNew.GetComponent<GUIText>().enabled = false;
			mainLoad.GetComponent<GUIText>().enabled = false;
			mainClose.GetComponent<GUIText>().enabled = false;
			mainExit.GetComponent<GUIText>().enabled = false;
			mainNew.GetComponent<GUIText>().enabled = false;
		}
		// Waits until the ship screen's component is disabled, then resets its timer and image
		// state so it opens fresh next time.
		if (closingShip && !shipScreen.enabled) {
			closingShip = false;
			shipScreenOpen = false;
			mainScreenOpened = false;
			shipScreen.gameObject.SetActive(false);
			shipScreen.imagesTimer = 0;
			shipScreen.hexAudioPlayed = 0;
			shipScreen.imagesOn = false;
			menuText.enabled = true;
			menuTexture.enabled = true;
		}
		if (Open && opened && !shipScreenOpen) { // If in menu, and nothing else opened
			MainMenu();
		}
		// Both the component and its enable flag must be off, so the save runs only after the ship
		// screen has fully closed.
		if (saveShip && !shipScreen.enabled && !shipScreen.enable) { // Save ship to file
			master.SendMessage("Save", saveNum);
			shipScreen.enable = false;
			Open = false;
			shipScreenOpen = false;
			mainScreenOpened = false;
			saveShip = false;
		}
		if (!Open) { // If not opened, close it
			menuScreen.SetActive(false);
		}
	}
}
