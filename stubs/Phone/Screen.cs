// Stand-in for the phone's screen: what the renderers would draw for the page on view, as lines
// of text, with a number on every element a member can touch.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace ElnoRa.Phone
{
    sealed class Screen
    {
        public sealed class Target
        {
            public int Number;
            public string Caption;
            public Action Tap;
            public Action<string> Enter;
        }

        readonly List<string> lines = new List<string>();
        readonly List<Target> targets = new List<Target>();
        bool numbered;
        string indent = "";

        public IReadOnlyList<Target> Targets => targets;

        public string Text => string.Join(Environment.NewLine, lines);

        /// <summary>
        /// chain runs from the root page to the page on view; an open dialog covers the page, so
        /// only its buttons get numbers.
        /// </summary>
        public Screen(IList<Page> chain, Dialog dialog, Action openMenu)
        {
            numbered = dialog == null;
            var page = chain.Last();
            var title = string.IsNullOrWhiteSpace(page.Title) ? page.GetType().Name : page.Title;
            lines.Add("== " + title + " ==");
            var bar = new List<string>();
            if (openMenu != null)
            {
                bar.Add(Mark("☰ menú", "menú", openMenu));
            }
            foreach (var item in chain.SelectMany(p => p.ToolbarItems))
            {
                var name = string.IsNullOrEmpty(item.Text) ? Describe(item.IconImageSource) : item.Text;
                bar.Add(Mark(name, name, ((IMenuItemController)item).Activate));
            }
            if (bar.Count > 0)
            {
                lines.Add(string.Join("  ", bar));
            }
            Walk(page, false);
            if (dialog != null)
            {
                numbered = true;
                lines.Add("*** " + dialog.Title);
                if (!string.IsNullOrWhiteSpace(dialog.Message))
                {
                    lines.Add(dialog.Message.TrimEnd());
                }
                lines.Add(string.Join("  ", dialog.Buttons.Select(b => Mark("(" + b.Item1 + ")", b.Item1, b.Item2))));
            }
        }

        string Mark(string text, string caption, Action tap, Action<string> enter = null)
        {
            if (!numbered || (tap == null && enter == null))
            {
                return text;
            }
            var target = new Target { Number = targets.Count + 1, Caption = caption ?? "", Tap = tap, Enter = enter };
            targets.Add(target);
            return "[" + target.Number + "] " + text;
        }

        void Line(string text)
        {
            lines.Add(indent + text);
        }

        void Walk(Element element, bool inRow)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            var tap = Tapper(element as View);
            switch (element)
            {
                case Label label:
                    if (tap != null || (!inRow && !string.IsNullOrWhiteSpace(label.Text)))
                    {
                        Line(Mark(Shown(label), label.Text, tap));
                    }
                    return;
                case Button button:
                    Line(Mark("(" + button.Text + ")", button.Text, button.IsEnabled ? (Action)button.SendClicked : null));
                    return;
                case Entry entry:
                    // Typing sets the whole text at once, so TextChanged fires once and Completed
                    // never, unlike the Android renderer, which updates Text on each keystroke and
                    // raises Completed on the done key.
                    Line(Mark("Entry: " + Shown(entry.Text, entry.Placeholder), "Entry: " + entry.Placeholder, null, entry.IsEnabled ? v => entry.Text = v : (Action<string>)null));
                    return;
                case SearchBar search:
                    // As with Entry, the text arrives in one assignment and SearchButtonPressed is
                    // not raised, unlike Android's search key.
                    Line(Mark("Buscar: " + Shown(search.Text, search.Placeholder), "Buscar: " + search.Placeholder, null, v => search.Text = v));
                    return;
                case Picker picker:
                    Line(Mark("Picker " + picker.Title + ": " + (picker.SelectedItem ?? "-") + " (" + string.Join(", ", picker.Items) + ")",
                        picker.Title, null, picker.IsEnabled ? v => picker.SelectedIndex = picker.Items.IndexOf(v) : (Action<string>)null));
                    return;
                case DatePicker date:
                    // The date is typed as dd/MM/yyyy and any other form makes ParseExact throw
                    // FormatException, where the platform shows a calendar dialog.
                    Line(Mark("Fecha: " + date.Date.ToString(date.Format ?? "d"), "Fecha", null,
                        date.IsEnabled ? v => date.Date = DateTime.ParseExact(v, "dd/MM/yyyy", CultureInfo.InvariantCulture) : (Action<string>)null));
                    return;
                case Image image when image.Source != null:
                    Line(Mark("Imagen: " + Describe(image.Source), Describe(image.Source), tap));
                    return;
                case WebView web:
                    Line("Web: " + Describe(web.Source));
                    return;
                case ListView list:
                    List(list);
                    return;
            }
            if (tap != null)
            {
                var text = string.Join(" ", Texts(element));
                Line(Mark("▸ " + text, text, tap));
                return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                Walk(child, inRow);
            }
        }

        void List(ListView list)
        {
            var cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (var i = 0; i < cells.Count; i++)
            {
                var index = i;
                var cell = cells[i];
                var view = (cell as ViewCell)?.View;
                var text = view == null ? Convert.ToString(cell.BindingContext) : string.Join(" · ", Texts(view));
                Line("- " + Mark(text, text, () => list.NotifyRowTapped(index, cell)));
                if (view != null)
                {
                    indent = "    ";
                    Walk(view, true);
                    indent = "";
                }
            }
        }

        static Action Tapper(View view)
        {
            var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (taps == null || taps.Count == 0)
            {
                return null;
            }
            return () => taps.ForEach(t => t.SendTapped(view));
        }

        static IEnumerable<string> Texts(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                yield break;
            }
            if (element is Label label)
            {
                if (!string.IsNullOrWhiteSpace(label.Text))
                {
                    yield return Shown(label).Trim();
                }
                yield break;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var text in Texts(child))
                {
                    yield return text;
                }
            }
        }

        /// <summary>
        /// A label's text; green and red text, which tell good from bad, say their colour.
        /// </summary>
        static string Shown(Label label)
        {
            var colour = label.TextColor == Color.Green ? " (verde)" : label.TextColor == Color.Red ? " (rojo)" : "";
            return label.Text + colour;
        }

        static string Shown(string text, string placeholder)
        {
            return string.IsNullOrEmpty(text) ? "‹" + placeholder + "›" : text;
        }

        public static string Describe(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return Convert.ToString(uri.Uri);
                case StreamImageSource _: return "(foto)";
                default: return Convert.ToString(source);
            }
        }

        /// <summary>
        /// A page's address, or the text of its HTML followed by the addresses it embeds.
        /// </summary>
        static string Describe(WebViewSource source)
        {
            switch (source)
            {
                case UrlWebViewSource url:
                    return url.Url;
                case HtmlWebViewSource html:
                    var body = Regex.Replace(html.Html ?? "", "<(style|script)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                    var text = Regex.Replace(Regex.Replace(body, "<[^>]+>", " "), "\\s+", " ").Trim();
                    var links = Regex.Matches(html.Html ?? "", "(?:src=|url\\()['\"]([^'\"]+)['\"]").Cast<Match>().Select(m => "[" + m.Groups[1].Value + "]");
                    return string.Join(" ", new[] { text }.Concat(links).Where(s => s.Length > 0));
                default:
                    return "";
            }
        }
    }

    /// <summary>
    /// An alert or action sheet on view, with its buttons and what each one answers, and what it
    /// answers when it is closed without a choice.
    /// </summary>
    sealed class Dialog
    {
        public string Title;
        public string Message;
        public List<Tuple<string, Action>> Buttons = new List<Tuple<string, Action>>();
        public Action Dismiss;
    }
}
