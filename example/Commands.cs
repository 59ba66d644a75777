/*
 * Drives the scene held by Player from text commands and steps its frames. Execute splits a line
 * into a command word, a target and a value, resolves the target with Find, then acts through the
 * control's own members, or waits, presses keys or prints the tree with Show. RunFrame advances
 * Player one frame, paced by the shared stopwatch and the time of the last frame, or by fixed
 * steps when m_bRealTime is off. Only wait and key run frames themselves. Every answer is empty on
 * success, or one line ending in a newline.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// What a person does on the screen, one command a line, and the frames that run between them.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Frames take the real time between them; off, each frame counts 1/60 s and runs as soon as
	/// the web requests in flight are answered.
	/// </summary>
	public static bool m_bRealTime = true;
	/// <summary>
	/// Started when the class is first used; s_dLastFrame holds its reading in milliseconds at the
	/// end of the last real-time frame, and starts at zero.
	/// </summary>
	static readonly Stopwatch s_Clock = Stopwatch.StartNew();
	static double s_dLastFrame;

	/// <summary>
	/// Runs one frame, about 60 a second, and gives its delta time.
	/// </summary>
	public static float RunFrame()
	{
		float fDeltaTime = 1f / 60f;
		if (m_bRealTime)
		{
			// Sleeps the rest of the 1/60 s slot: with the last frame at 1000 ms and the clock at
			// 1005 ms it sleeps (int)11.67 = 11 ms, and once the slot is past the sleep is 0.
			Thread.Sleep(Math.Max(0, (int)(s_dLastFrame + 1000.0 / 60.0 - s_Clock.Elapsed.TotalMilliseconds)));
			// The delta is the time actually passed, capped at 0.1 s, so the first frame, measured
			// from zero, or a slow command gives at most a 0.1 s step.
			fDeltaTime = (float)Math.Min((s_Clock.Elapsed.TotalMilliseconds - s_dLastFrame) / 1000.0, 0.1);
			s_dLastFrame = s_Clock.Elapsed.TotalMilliseconds;
		}
		else
		{
			// The delta stays 1/60 s however long this waits.
			Player.WaitForNetwork(1000);
		}
		Player.RunFrame(fDeltaTime);
		return fDeltaTime;
	}

	public static string Execute(string szLine)
	{
		// Only the first space splits the command from the rest, and only the first space of the
		// rest splits target from value. So 'type Canvas/Edit/Name Big Dome' types 'Big Dome'. A
		// target with a space works only for click, hover and leave, which take the whole rest.
		string[] aWords = szLine.Trim().Split(' ', 2);
		string szRest = aWords.Length > 1 ? aWords[1].Trim() : string.Empty;
		string[] aTargetAndValue = szRest.Split(' ', 2);
		string szValue = aTargetAndValue.Length > 1 ? aTargetAndValue[1] : string.Empty;
		switch (aWords[0])
		{
			// A blank line does nothing and runs no frame.
			case "":
				return string.Empty;
			case "wait":
				// Text that is not a number throws out of Execute. Frames run until their deltas
				// add up to the seconds: with m_bRealTime off, wait 0.04 runs three frames
				// (0.0167, 0.0333, 0.05), and zero or less runs none.
				float fSeconds = float.Parse(szRest, CultureInfo.InvariantCulture);
				for (float fTime = 0f; fTime < fSeconds;)
				{
					fTime += RunFrame();
				}
				return string.Empty;
			case "key":
				// Every '+'-joined name must be a KeyCode member before any key is pressed. 'key
				// LeftControl+S' presses both together, and one bad name presses none. Exactly one
				// frame then runs.
				if (szRest.Split('+').Any(szKey => !Enum.TryParse(szKey, out KeyCode _)))
				{
					return "Unknown key: " + szRest + "\n";
				}
				Player.PressKeys(szRest.Split('+').Select(Enum.Parse<KeyCode>).ToArray());
				RunFrame();
				return string.Empty;
			case "show":
				StringBuilder sbOut = new StringBuilder();
				// With a target, only its subtree is printed; with none, every root is. Unity's
				// object-to-bool test picks between the two.
				GameObject shown = szRest.Length > 0 ? Find(szRest) : null;
				if (szRest.Length > 0 && shown == null)
				{
					return "Unknown target: " + szRest + "\n";
				}
				foreach (GameObject root in shown ? new[] { shown } : Player.Roots)
				{
					Show(root, 0, sbOut);
				}
				return sbOut.ToString();
		}
		// All remaining commands need a target, so an unknown word is reported before any lookup.
		if (!new[] { "click", "type", "pick", "toggle", "hover", "leave" }.Contains(aWords[0]))
		{
			return "Unknown command: " + aWords[0] + "\n";
		}
		string szTarget = aWords[0] == "click" || aWords[0] == "hover" || aWords[0] == "leave" ? szRest : aTargetAndValue[0];
		GameObject target = Find(szTarget);
		if (target == null)
		{
			return "Unknown target: " + szTarget + "\n";
		}
		switch (aWords[0])
		{
			case "click":
				Button button = target.GetComponent<Button>();
				// Inactive or non-interactable buttons are refused; onClick is then invoked
				// directly, with no frame run.
				if (button == null || !button.interactable || !target.activeInHierarchy)
				{
					return szTarget + " can't be clicked\n";
				}
				button.onClick.Invoke();
				return string.Empty;
			case "type":
				InputField field = target.GetComponent<InputField>();
				// Only the field's own interactable flag is checked, not whether it is active. The
				// text is replaced whole, and an empty value clears it.
				if (field == null || !field.interactable)
				{
					return szTarget + " can't be typed in\n";
				}
				field.text = szValue;
				return string.Empty;
			case "pick":
				Dropdown dropdown = target.GetComponent<Dropdown>();
				// The option is found by its exact text, or is -1 when there is no Dropdown, so
				// the interactable test after the || never sees a null dropdown. Setting value
				// fires onValueChanged only when the index differs.
				int nOption = dropdown == null ? -1 : dropdown.options.FindIndex(option => option.text == szValue);
				if (nOption < 0 || !dropdown.interactable)
				{
					return szTarget + " has no option " + szValue + " to pick\n";
				}
				dropdown.value = nOption;
				return string.Empty;
			case "toggle":
				Toggle toggle = target.GetComponent<Toggle>();
				if (toggle == null)
				{
					return szTarget + " is no toggle\n";
				}
				// Any value after the target is ignored, and there is no interactable check; two
				// toggles restore the state.
				toggle.isOn = !toggle.isOn;
				return string.Empty;
			case "hover":
			case "leave":
				TooltipTrigger trigger = target.GetComponent<TooltipTrigger>();
				if (trigger == null)
				{
					return szTarget + " has no tooltip\n";
				}
				if (aWords[0] == "hover")
				{
					// The event data passed is freshly made and empty.
					trigger.OnPointerEnter(new PointerEventData());
				}
				else
				{
					trigger.OnPointerExit(new PointerEventData());
				}
				break;
		}
		return string.Empty;
	}

	/// <summary>
	/// A path from a root, each step a child's name or else the child that shows that text, or else
	/// the first active Button whose object or children show exactly that text.
	/// </summary>
	public static GameObject Find(string szTarget)
	{
		// 'Canvas/GM/Pane/Tables/Tech' starts at the root named Canvas and steps child by child.
		// Each step prefers children with that exact name, else children that show the step as
		// text, and takes the first active one, else the first inactive one.
		string[] aNames = szTarget.Split('/');
		GameObject obj = Player.Roots.FirstOrDefault(root => root.name == aNames[0]);
		// The loop stops once a step finds nothing, leaving obj null.
		for (int i = 1; i < aNames.Length && obj; i++)
		{
			Transform[] aChildren = obj.transform.Cast<Transform>().Where(child => child.name == aNames[i]).ToArray();
			aChildren = aChildren.Length > 0 ? aChildren : obj.transform.Cast<Transform>().Where(child => Shows(child.gameObject, aNames[i])).ToArray();
			// OrderBy is stable and sorts active children (key false) first, so child order breaks
			// ties.
			obj = aChildren.Select(child => child.gameObject).OrderBy(child => !child.activeInHierarchy).FirstOrDefault();
		}
		// If the path fails, the whole target, slashes included, is tried as the text of an active
		// button, root by root; so 'click Yes' can reach the Question panel's Yes button.
		return obj ? obj : Player.Roots.Select(root => FindButton(root, szTarget)).FirstOrDefault(button => button);
	}

	static GameObject FindButton(GameObject obj, string szText)
	{
		// An inactive object hides its whole subtree. The search goes parent before children, so
		// the first match in child order wins, and a button counts when it or any active
		// descendant shows the text.
		if (!obj.activeInHierarchy)
		{
			return null;
		}
		if (obj.GetComponent<Button>() != null && Shows(obj, szText))
		{
			return obj;
		}
		return obj.transform.Cast<Transform>().Select(child => FindButton(child.gameObject, szText)).FirstOrDefault(found => found);
	}

	static bool Shows(GameObject obj, string szText)
	{
		Text text = obj.GetComponent<Text>();
		// Only the full, exact text of a Text component matches, on the object or on an active
		// descendant; an inactive object never matches.
		return obj.activeInHierarchy && ((text != null && text.text == szText) || obj.transform.Cast<Transform>().Any(child => Shows(child.gameObject, szText)));
	}

	static void Show(GameObject obj, int nDepth, StringBuilder sbOut)
	{
		// Inactive objects and their subtrees are left out; each printed object takes one line,
		// indented two spaces per level.
		if (!obj.activeInHierarchy)
		{
			return;
		}
		sbOut.Append(new string(' ', nDepth * 2)).Append(obj.name);
		// The cast needs every transform here to be a RectTransform and throws otherwise. Width
		// and angle print only when nonzero, with one decimal.
		RectTransform rect = (RectTransform)obj.transform;
		sbOut.Append(rect.sizeDelta.x != 0f ? " width " + rect.sizeDelta.x.ToString("0.0", CultureInfo.InvariantCulture) : string.Empty);
		sbOut.Append(rect.eulerAngles.z != 0f ? " angle " + rect.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture) : string.Empty);
		// Components print in GetComponents order. A MakeButton object prints as its name, then
		// its quoted label, then (disabled) when it is not interactable.
		foreach (Component component in obj.GetComponents<Component>())
		{
			switch (component)
			{
				case Text text:
					// Newlines are escaped so that an object's entry never spans more than one
					// line.
					sbOut.Append(text.enabled ? " \"" : " (hidden) \"").Append(text.text.Replace("\n", "\\n")).Append('"');
					break;
				case InputField field:
					sbOut.Append(" [").Append(field.text).Append(field.interactable ? "]" : "] (disabled)");
					break;
				case Dropdown dropdown:
					// Shows the selected option's text, or nothing when there are no options.
					sbOut.Append(" <").Append(dropdown.options.Count > 0 ? dropdown.options[dropdown.value].text : string.Empty).Append(dropdown.interactable ? ">" : "> (disabled)");
					break;
				case Toggle toggle:
					sbOut.Append(toggle.isOn ? " (on)" : " (off)");
					break;
				case Button button:
					sbOut.Append(button.interactable ? string.Empty : " (disabled)");
					break;
				case Image image:
					sbOut.Append(image.enabled ? " image on" : " image off").Append(image.sprite ? " " + image.sprite.name : string.Empty);
					Color color = image.color;
					sbOut.Append(string.Format(CultureInfo.InvariantCulture, " color {0:0.00} {1:0.00} {2:0.00} {3:0.00}", color.r, color.g, color.b, color.a));
					break;
				case CanvasRenderer canvasRenderer:
					sbOut.Append(" alpha ").Append(canvasRenderer.GetAlpha().ToString("0.00", CultureInfo.InvariantCulture));
					break;
				case GlitchEffect glitch:
					sbOut.Append(glitch.enabled ? " glitch on " : " glitch off ").Append(glitch.intensity.ToString(CultureInfo.InvariantCulture));
					break;
				case AudioSource audio:
					// Only a playing source prints, with the name of its clip.
					sbOut.Append(audio.isPlaying ? " playing " + audio.clip.name : string.Empty);
					break;
			}
		}
		sbOut.Append('\n');
		foreach (Transform child in obj.transform)
		{
			Show(child.gameObject, nDepth + 1, sbOut);
		}
	}
}
