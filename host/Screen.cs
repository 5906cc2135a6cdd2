/*
 * Prints the screen as text: the active scene's name, then every active object that shows
 * something, in hierarchy order, indented under the nearest shown ancestor: a Text's text, [NAME]
 * for a Button, <NAME: text> for an InputField, a Slider's value and range. An object placed beside
 * the camera's view (in a tab scrolled away) is off the screen and not shown. Then the
 * board, when the scene has one: one character a cell, from the SpriteRenderers' positions, chosen
 * by the cell's tag (Full #, Drawed + or its block's letter, Empty ., o while a tutorial makes it blink,
 * ? while the placement hint shows on it), with each column's and row's world coordinate
 * (the hex board's odd columns, half a cell lower, take the half rows between the even ones);
 * a block knocked out of the board (its body no longer kinematic) is off it. Then the figures
 * waiting in their zones: where each one's centre is, and its blocks around the centre at full size.
 * A dialog shows only while it is open (in Unity its animation shows and hides it).
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Screen
    {
        static readonly Dictionary<string, char> s_cellChars = new Dictionary<string, char>
        {
            { "Full", '#' }, { "Drawed", '+' }, { "Empty", '.' },
        };

        public static string Print()
        {
            var text = new StringBuilder();
            text.Append("== ").Append(SceneManager.GetActiveScene().name).Append(" ==\n");
            foreach (var root in Player.RootObjects.ToList())
            {
                PrintObject(root, 0, text);
            }
            PrintBoard(text);
            PrintFigures(text);
            return text.ToString();
        }

        static void PrintObject(GameObject go, int depth, StringBuilder text)
        {
            var dialog = go.GetComponent<DlgAbstract>();
            if (!go.activeSelf || dialog != null && !dialog.IsOpened)
            {
                return;
            }

            string shown = IsBesideTheView(go) ? null : Shows(go);
            if (shown != null)
            {
                string indent = new string(' ', depth * 2);
                foreach (var line in shown.Split('\n'))
                {
                    text.Append(indent).Append(line.TrimEnd()).Append('\n');
                }
                depth++;
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                PrintObject(go.transform.GetChild(i).gameObject, depth, text);
            }
        }

        /// <summary>What the object shows, or null when it shows nothing.</summary>
        static string Shows(GameObject go)
        {
            var parts = new List<string>();

            var button = go.GetComponent<Button>();
            if (button != null && button.enabled)
            {
                parts.Add("[" + go.name + "]");
            }

            var input = go.GetComponent<InputField>();
            if (input != null && input.enabled)
            {
                parts.Add("<" + go.name + ": " + input.text + ">");
            }

            var label = go.GetComponent<Text>();
            if (label != null && label.enabled && !string.IsNullOrWhiteSpace(label.text))
            {
                parts.Add(label.text);
            }

            var slider = go.GetComponent<Slider>();
            if (slider != null && slider.enabled)
            {
                parts.Add(string.Format(CultureInfo.InvariantCulture, "slider {0:0.##}/{1:0.##}", slider.value, slider.maxValue));
            }

            return parts.Count > 0 ? string.Join(" ", parts) : null;
        }

        /// <summary>True for an active object that the screen shows: not beside the view, in no closed dialog.</summary>
        public static bool IsShown(GameObject go)
        {
            return go.activeInHierarchy && !IsBesideTheView(go) && !IsInAClosedDialog(go);
        }

        public static bool IsInAClosedDialog(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                var dialog = t.GetComponent<DlgAbstract>();
                if (dialog != null && !dialog.IsOpened)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>True for an object whose centre lies a whole view's width or more to the side.</summary>
        static bool IsBesideTheView(GameObject go)
        {
            var camera = Camera.main;
            if (camera == null)
            {
                return false;
            }

            float halfWidth = camera.orthographicSize * UnityEngine.Screen.width / UnityEngine.Screen.height;
            return Mathf.Abs(go.transform.position.x - camera.transform.position.x) >= halfWidth * 1.5f;
        }

        static void PrintBoard(StringBuilder text)
        {
            var cells = Player.RootObjects.SelectMany(Unity.SelfAndDescendants)
                .Where(go => go.activeInHierarchy && s_cellChars.ContainsKey(go.tag) && go.GetComponent<SpriteRenderer>() != null
                    && (go.GetComponent<Rigidbody2D>() == null || go.GetComponent<Rigidbody2D>().isKinematic))
                .Select(go => (Pos: (Vector2)go.transform.position, Char: CellChar(go)))
                .ToList();
            if (cells.Count == 0)
            {
                return;
            }

            float step = SmallestGap(cells.Select(c => c.Pos.x));
            float rowStep = SmallestGap(cells.Select(c => c.Pos.y));
            float minX = cells.Min(c => c.Pos.x), minY = cells.Min(c => c.Pos.y);
            int columns = Mathf.RoundToInt((cells.Max(c => c.Pos.x) - minX) / step) + 1;
            int rows = Mathf.RoundToInt((cells.Max(c => c.Pos.y) - minY) / rowStep) + 1;

            if (rows * columns > 10000)
            {
                return;
            }

            var board = new char[rows, columns];
            for (int r = 0; r < rows; r++)
            {
                for (int c = 0; c < columns; c++)
                {
                    board[r, c] = ' ';
                }
            }
            foreach (var cell in cells)
            {
                int c = Mathf.RoundToInt((cell.Pos.x - minX) / step);
                int r = Mathf.RoundToInt((cell.Pos.y - minY) / rowStep);
                // A filled or drawn mark wins over the empty cell beneath it.
                if (board[r, c] == ' ' || board[r, c] == '.')
                {
                    board[r, c] = cell.Char;
                }
            }

            text.Append("board (x across, y up, in world units):\n     ");
            for (int c = 0; c < columns; c++)
            {
                text.Append(Mathf.Abs(Mathf.RoundToInt(minX + c * step)) % 10);
            }
            text.Append('\n');
            for (int r = rows - 1; r >= 0; r--)
            {
                var line = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "{0,4:0.##} ", minY + r * rowStep));
                for (int c = 0; c < columns; c++)
                {
                    line.Append(board[r, c]);
                }
                text.Append(line.ToString().TrimEnd()).Append('\n');
            }
        }

        /// <summary>The letters of the block sprites a scene names (Monix's colours): a drawn cell of one shows it.</summary>
        public static readonly Dictionary<Sprite, char> SpriteChars = new Dictionary<Sprite, char>();

        static char CellChar(GameObject go)
        {
            // An empty cell that a running game tutorial makes blink (its hint's Animator bool "Blink").
            var hint = go.GetComponentInChildren<HintEffectSquare>();
            if (go.CompareTag("Empty") && hint != null && hint.GetComponent<Animator>().GetBool("Blink")
                && GameController.instance != null && GameController.instance.Tutorial != null)
            {
                return 'o';
            }
            // An empty cell that the placement hint shows on (its hint's last trigger "HintOn", not yet "HintOff").
            if (go.CompareTag("Empty") && hint != null && hint.GetComponent<Animator>().LastTrigger == "HintOn")
            {
                return '?';
            }
            Sprite sprite = go.GetComponent<SpriteRenderer>().sprite;
            char shown;
            return go.CompareTag("Drawed") && sprite != null && SpriteChars.TryGetValue(sprite, out shown) ? shown : s_cellChars[go.tag];
        }

        static void PrintFigures(StringBuilder text)
        {
            var figures = Player.RootObjects.SelectMany(Unity.SelfAndDescendants)
                .Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Figure>())
                .Where(f => f != null && f.enabled && f.transform.localScale.x > 0.05f).ToList();
            foreach (var figure in figures)
            {
                Vector2 centre = figure.CenterOfFigure;
                Vector2 offset = figure.GetComponent<BoxCollider2D>().offset;
                var blocks = figure.transform.Cast<Transform>().Select(b => (Vector2)b.localPosition - offset)
                    .Select(v => string.Format(CultureInfo.InvariantCulture, "({0:0.##},{1:0.##})", v.x, v.y));
                text.Append(string.Format(CultureInfo.InvariantCulture, "{0} figure {1} at {2:0.##} {3:0.##}: blocks at its centre + {4}\n",
                    figure.FigType.ToString().ToLowerInvariant(), figure.name, centre.x, centre.y, string.Join(" ", blocks)));
            }
        }

        /// <summary>The smallest distance between two different values (1 when all are equal).</summary>
        static float SmallestGap(IEnumerable<float> values)
        {
            var sorted = values.Select(v => (float)Math.Round(v, 3)).Distinct().OrderBy(v => v).ToList();
            float gap = float.MaxValue;
            for (int i = 1; i < sorted.Count; i++)
            {
                gap = Math.Min(gap, sorted[i] - sorted[i - 1]);
            }
            return gap == float.MaxValue || gap < 0.01f ? 1f : gap;
        }
    }
}
