/*
 * Reads commands from standard input, one per line, and for each prints either why it was refused
 * or, after running its frames, the new screen. Start registers the scene builders and steps the
 * frame that builds MenuScene, so it must come before Run or Screen. Run looks a command up in the
 * table that Scenes rebuilds with every scene. Reachable decides from the CanvasGroups above a
 * graphic whether a pointer can hit it, and Visible decides from them whether Screen prints a
 * text.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: starts in MenuScene, delivers each typed command as Unity's event system
/// would, runs its frames and prints the screen.
/// </summary>
public static class Example
{
    public static void Main()
    {
        Start();
        Console.Write(Screen());

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;

            Console.WriteLine("> " + line.Trim());
            string refusal = Run(line.Trim());
            Console.Write(refusal == null ? Screen() : refusal + "\n");
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MenuScene");
        Host.Frame();
    }

    /// <summary>
    /// Returns why the command was refused, or null once its frames have run.
    /// </summary>
    public static string Run(string command)
    {
        // Only the wait test uses the split words; every other command is matched against the
        // whole trimmed line, so "click  begin" with two inner spaces is unknown.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        Vector2 scroll = Vector2.zero;
        KeyCode key = KeyCode.None;

        // TryParse is reached only when the first word is wait, and it writes frames even when it
        // fails. So "wait 0" or "wait x" leave frames at 0 and fall through to the unknown answer,
        // "wait 3" runs three frames, and every other command keeps frames at 1.
        if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out frames) && frames > 0)
        {
        }
        else if (command == "scroll up") scroll = new Vector2(0, 1);
        else if (command == "scroll down") scroll = new Vector2(0, -1);
        else if (command == "key escape") key = KeyCode.Escape;
        else if (Scenes.commands.TryGetValue(command, out (Image graphic, Action action) target))
        {
            if (!Reachable(target.graphic)) return command + ": not reachable now";

            // An exception from the action is logged and the frames still run, so one failing
            // handler does not end the session.
            try
            {
                target.action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        else return command + ": unknown command (wait N, click NAME, click slot N, hover N, unhover N, press/release/toggle engines, scroll up/down, key escape)";

        // Scroll and key reach only the first of these frames, because Host.Frame clears input at
        // its end; a click's action has already run before that frame.
        Host.SetInput(scroll, key);
        for (int i = 0; i < frames; i++) Host.Frame();
        return null;
    }

    /// <summary>
    /// A pointer reaches an enabled, active graphic under no CanvasGroup that is not interactable.
    /// </summary>
    private static bool Reachable(Image graphic)
    {
        if (!graphic.enabled || !graphic.gameObject.activeInHierarchy) return false;

        // Every CanvasGroup from the graphic's own object up to the root counts, so one
        // non-interactable group anywhere above refuses all graphics beneath it; alpha and
        // blocksRaycasts are not looked at.
        for (Transform t = graphic.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable) return false;
        }
        return true;
    }

    private static bool Visible(Component component)
    {
        for (Transform t = component.transform; t != null; t = t.parent)
        {
            CanvasGroup group = t.GetComponent<CanvasGroup>();
            // Only an alpha of exactly 0 hides; texts under a half-faded group are still printed.
            if (group != null && group.alpha == 0) return false;
        }
        return true;
    }

    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        screen.AppendLine("== " + Scenes.current + ", " + Time.timeSinceLevelLoad.ToString("0.00") + " s");

        if (Scenes.current == "GameScene")
        {
            Ship ship = GameManager.instance.ship;
            screen.AppendLine("Ship " + Place(ship.transform) + ", engine animation " + OnOff(ship.animator.GetBool("isEngine")) + ", engine sound " + OnOff(SoundManager.instance.engineSource.isPlaying));
            screen.AppendLine("Camera size " + Camera.main.orthographicSize + ", trail width " + ship.GetComponent<TrailRenderer>().startWidth);
        }

        // Empty texts are left out, so a Text the game clears disappears from the screen.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(Visible))
        {
            if (text.text != "") screen.AppendLine("Text: " + text.text);
        }
        screen.AppendLine("Buttons: " + string.Join(", ", Scenes.buttons.Where(b => Reachable(b.Value)).Select(b => b.Key)));

        if (Scenes.current == "GameScene")
        {
            Inventory inventory = GameManager.instance.inventory;
            // A slot reads like "2 empty" or "3 Fuel [outline hover]"; numbers start at 1, as in
            // the slot commands.
            string[] slots = GameManager.instance.inventorySlots.Select((slot, i) =>
                (i + 1) + " " + (slot.IsOccupied() ? slot.spaceObject.name : "empty")
                + (inventory.selectedSlot == slot ? " (selected)" : "")
                + (slot.selectionOutline.enabled ? " [outline " + slot.selectionOutline.sprite?.name + "]" : "")).ToArray();
            screen.AppendLine("Slots: " + string.Join(", ", slots));

            // The icon template made by Host.Prefab is outside the scene, so only its clones can
            // be listed, and only with an enabled renderer that has a sprite.
            foreach (MinimapIcon icon in UnityEngine.Object.FindObjectsOfType<MinimapIcon>())
            {
                SpriteRenderer renderer = icon.GetComponent<SpriteRenderer>();
                if (renderer.enabled && renderer.sprite != null) screen.AppendLine("Icon: " + renderer.sprite.name + " " + Place(icon.transform));
            }
        }
        return screen.ToString();
    }

    private static string Place(Transform transform)
    {
        Quaternion q = transform.rotation;
        // For a turn about z alone, q is (0, 0, sin θ/2, cos θ/2), so doubling atan2(z, w) gives
        // θ: a 90° turn has z = w ≈ 0.707, atan2 gives 45°, doubled 90°. Any x or y part of the
        // rotation is ignored.
        float angle = 2 * Mathf.Atan2(q.z, q.w) * Mathf.Rad2Deg;
        // Doubling spreads the result over (-360°, 360°]; these steps fold it into (-180°, 180°],
        // so 270° prints as -90°.
        if (angle > 180) angle -= 360;
        if (angle <= -180) angle += 360;

        return "at (" + transform.position.x.ToString("0.0") + ", " + transform.position.y.ToString("0.0") + ") turned " + angle.ToString("0") + "°";
    }

    private static string OnOff(bool on)
    {
        return on ? "on" : "off";
    }
}
