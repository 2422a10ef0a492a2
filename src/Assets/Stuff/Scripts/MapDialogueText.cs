/*
 * Shows a 12-line dialogue block chosen by `map.levelSelected`, with black outline copies behind
 * the dialogue and the title. `Start` creates four shadow clones of the dialogue text as children
 * and fixes their pixel offsets. It also offsets eight title shadows that must already be
 * assigned. `Update` rebuilds the dialogue text and copies the dialogue and title strings into
 * every shadow each frame. Shadow offsets are set only in `Start`, so later moves of the dialogue
 * text or title leave their shadows behind.
 */
using UnityEngine;

public class MapDialogueText : MonoBehaviour {

	public MapSelect map;
	public GUIText dialoguetext;
	public GUIText[] shadows;
	public int level;
	public string[] dialogue;
	public string[] dialogueS;
	public string[] dialogueV;
	public string[] dialogueK;
	public string[] dialogueT;
	
	public GUIText title;
	public GUIText[] titleShadows;
	
	void Start () {
		// Any shadows assigned in the inspector are replaced by four fresh clones of the dialogue
		// text.
		shadows = new GUIText[4];
		for (int i = 0; i < 4; i++) {
			shadows[i] = (GUIText)Instantiate(dialoguetext);
			shadows[i].transform.parent = transform;
			shadows[i].color = Color.black;
		}
		
		shadows[0].pixelOffset = dialoguetext.pixelOffset + new Vector2 (1,-1);
		shadows[1].pixelOffset = dialoguetext.pixelOffset + new Vector2 (1, 1);
		shadows[2].pixelOffset = dialoguetext.pixelOffset + new Vector2 (-1, 0);
		shadows[3].pixelOffset = dialoguetext.pixelOffset + new Vector2 (-1, 1);
		
		titleShadows[0].pixelOffset = title.pixelOffset + new Vector2 (2,-2);
		titleShadows[1].pixelOffset = title.pixelOffset + new Vector2 (2, 2);
		titleShadows[2].pixelOffset = title.pixelOffset + new Vector2 (-2, 0);
		titleShadows[3].pixelOffset = title.pixelOffset + new Vector2 (-2, 2);
		titleShadows[4].pixelOffset = title.pixelOffset + new Vector2 (3, 0);
		titleShadows[5].pixelOffset = title.pixelOffset + new Vector2 (-3, 0);
		titleShadows[6].pixelOffset = title.pixelOffset + new Vector2 (0, 3);
		titleShadows[7].pixelOffset = title.pixelOffset + new Vector2 (0, -3);

	}
	
	/// <summary>
	/// This reads indices 0 through 11, so each dialogue array needs at least 12 entries. The lines
	/// are joined with CRLF.
	/// </summary>
	void DialogueTexts (string[] st) {
		dialoguetext.text = st[0] + "\r\n"
							+ st[1] + "\r\n"
							+ st[2] + "\r\n"
							+ st[3] + "\r\n"
							+ st[4] + "\r\n"
							+ st[5] + "\r\n"
							+ st[6] + "\r\n"
							+ st[7] + "\r\n"
							+ st[8] + "\r\n"
							+ st[9] + "\r\n"
							+ st[10] + "\r\n"
							+ st[11] ;
	}
	
	void Update () {
		
		// Values 0 to 4 pick a dialogue set. Any other value leaves the previous text in place.
		switch (map.levelSelected) {
		case 0:
			DialogueTexts (dialogue);
		break;
		case 1:
			DialogueTexts (dialogueS);
		break;
		case 2:
			DialogueTexts (dialogueV);
		break;
		case 3:
			DialogueTexts (dialogueK);
		break;
		case 4:
			DialogueTexts (dialogueT);
		break;
		}
		
		shadows[0].text = dialoguetext.text;	
		shadows[1].text = dialoguetext.text;	
		shadows[2].text = dialoguetext.text;	
		shadows[3].text = dialoguetext.text;	

		titleShadows[0].text = title.text;	
		titleShadows[1].text = title.text;	
		titleShadows[2].text = title.text;	
		titleShadows[3].text = title.text;	
		titleShadows[4].text = title.text;	
		titleShadows[5].text = title.text;	
		titleShadows[6].text = title.text;	
		titleShadows[7].text = title.text;	
	}
}
