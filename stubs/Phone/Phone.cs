// Stand-in for the phone that runs ElnoRa: it does the platform's part (main thread, platform
// services, dialogs, pages appearing and disappearing, the back button, flight mode) around the
// real App, and reads out the screen as text. Commands tap, type and navigate as a member would.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using ElnoRa.App.Services;
using Plugin.Connectivity;
using Plugin.Messaging;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ElnoRa.Phone
{
    public sealed class Phone : IDisposable
    {
        public const string Help = "tap <n|texto> · type <n|texto>=<valor> · pick <n|texto>=<opción> · date <n|texto>=dd/MM/yyyy · back · network off|on · screen · quit";

        readonly MainLoop loop = new MainLoop();
        readonly List<string> events = new List<string>();
        readonly List<Dialog> dialogs = new List<Dialog>();
        List<Page> shown = new List<Page>();
        Screen screen;
        int eventsRead;

        Phone()
        {
        }

        /// <summary>
        /// Starts the real App as a phone would. settingsFile and directoryAddress are the
        /// options of the program: where Plugin.Settings keeps its values, and the address of the
        /// gym directory (the app names a fixed one).
        /// </summary>
        public static Phone Start(string settingsFile = null, string directoryAddress = null)
        {
            if (settingsFile != null)
            {
                CrossSettings.FilePath = settingsFile;
            }
            if (directoryAddress != null)
            {
                BaseService.DIRECTORYADDRESS = directoryAddress;
            }
            var phone = new Phone();
            phone.loop.Invoke(phone.Boot);
            phone.Settle();
            return phone;
        }

        void Boot()
        {
            HttpWatch.Start();
            loop.Crash = e => Log("La app falló: " + e.GetType().Name + ": " + e.Message);
            Device.PlatformServices = new PlatformServices(loop, Log);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IToast>(new Toast(Log));
            CrossMessaging.Current.PhoneDialer.Dialing += Dialing;
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                var dialog = new Dialog { Title = alert.Title, Message = alert.Message, Dismiss = () => alert.SetResult(false) };
                if (alert.Accept != null)
                {
                    dialog.Buttons.Add(Tuple.Create<string, Action>(alert.Accept, () => alert.SetResult(true)));
                }
                dialog.Buttons.Add(Tuple.Create<string, Action>(alert.Cancel, () => alert.SetResult(false)));
                dialogs.Add(dialog);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) =>
            {
                var dialog = new Dialog { Title = sheet.Title, Dismiss = () => sheet.SetResult(null) };
                foreach (var button in new[] { sheet.Destruction }.Concat(sheet.Buttons).Concat(new[] { sheet.Cancel }).Where(b => b != null))
                {
                    dialog.Buttons.Add(Tuple.Create<string, Action>(button, () => sheet.SetResult(button)));
                }
                dialogs.Add(dialog);
            });
            loop.Idle = ShowPages;
            var app = new ElnoRa.App.App();
            // A new root page starts a new navigation, as the platform's does: the old root's
            // modal pages go with it.
            app.PropertyChanging += (sender, e) =>
            {
                while (e.PropertyName == nameof(Application.MainPage) && app.MainPage.Navigation.ModalStack.Count > 0)
                {
                    app.MainPage.Navigation.PopModalAsync(false);
                }
            };
        }

        void Dialing(string number) => Log("Llamando a " + number);

        void Log(string text)
        {
            lock (events)
            {
                events.Add(text);
            }
        }

        /// <summary>
        /// The screen as it was last read out.
        /// </summary>
        public string Screen => screen.Text;

        /// <summary>
        /// Runs one command, waits until the app has settled and returns what the member now sees,
        /// after the events the command caused.
        /// </summary>
        public string Do(string command)
        {
            var parts = command.Trim().Split(new[] { ' ' }, 2);
            var argument = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "tap":
                    var target = Find(argument);
                    loop.Run(target.Tap ?? throw new InvalidOperationException("'" + argument + "' no se puede tocar"));
                    break;
                case "type":
                case "pick":
                case "date":
                    var split = argument.Contains('=') ? argument.Split(new[] { '=' }, 2) : argument.Split(new[] { ' ' }, 2);
                    var field = Find(split[0].Trim());
                    var value = split.Length > 1 ? split[1].Trim() : "";
                    var enter = field.Enter ?? throw new InvalidOperationException("'" + split[0] + "' no recibe texto");
                    loop.Run(() => enter(value));
                    break;
                case "back":
                    loop.Run(Back);
                    break;
                case "network":
                    loop.Run(() => CrossConnectivity.Current.FlightMode = argument == "off");
                    break;
                case "screen":
                    break;
                default:
                    throw new InvalidOperationException("Comandos: " + Help);
            }
            Settle();
            return Output();
        }

        /// <summary>
        /// The events not yet read (toasts, calls, opened addresses, failures) and the screen.
        /// </summary>
        public string Output()
        {
            List<string> news;
            lock (events)
            {
                news = events.Skip(eventsRead).Select(e => "» " + e).ToList();
            }
            eventsRead += news.Count;
            return string.Join(Environment.NewLine, news.Concat(new[] { screen.Text }));
        }

        Screen.Target Find(string name)
        {
            var targets = screen.Targets;
            var found = int.TryParse(name, out var number)
                ? targets.FirstOrDefault(t => t.Number == number)
                : targets.FirstOrDefault(t => string.Equals(t.Caption.Trim(), name, StringComparison.OrdinalIgnoreCase))
                  ?? targets.FirstOrDefault(t => t.Caption.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0);
            return found ?? throw new InvalidOperationException("No hay '" + name + "' en la pantalla:" + Environment.NewLine + screen.Text);
        }

        void Back()
        {
            var application = Application.Current;
            var top = Top(application);
            if (dialogs.Count > 0)
            {
                // Back closes an open dialog as a tap outside it would: no button is chosen.
                var dialog = dialogs[0];
                dialogs.RemoveAt(0);
                dialog.Dismiss();
            }
            else if (top is MasterDetailPage menu && menu.IsPresented)
            {
                menu.IsPresented = false;
            }
            else if (!top.SendBackButtonPressed())
            {
                if (application.MainPage.Navigation.ModalStack.Count > 0)
                {
                    application.MainPage.Navigation.PopModalAsync();
                }
                else
                {
                    Log("La app pasó a segundo plano");
                }
            }
        }

        static Page Top(Application application)
        {
            var modals = application.MainPage.Navigation.ModalStack;
            return modals.Count > 0 ? modals[modals.Count - 1] : application.MainPage;
        }

        /// <summary>
        /// The pages from top down to the one on view; with all, both sides of a menu page.
        /// </summary>
        static void Collect(Page page, List<Page> into, bool all)
        {
            into.Add(page);
            if (page is MasterDetailPage menu)
            {
                if (all || menu.IsPresented)
                {
                    Collect(menu.Master, into, all);
                }
                if (all || !menu.IsPresented)
                {
                    Collect(menu.Detail, into, all);
                }
            }
            else if (page is NavigationPage navigation && navigation.CurrentPage != null)
            {
                Collect(navigation.CurrentPage, into, all);
            }
        }

        /// <summary>
        /// What the renderers do when pages come and go: enable them (so their alerts show) and
        /// raise Appearing and Disappearing.
        /// </summary>
        void ShowPages()
        {
            var now = new List<Page>();
            if (Application.Current?.MainPage != null)
            {
                Collect(Top(Application.Current), now, true);
            }
            foreach (var page in shown.Except(now).ToList())
            {
                page.SendDisappearing();
            }
            foreach (var page in now.Except(shown).ToList())
            {
                page.IsPlatformEnabled = true;
                page.SendAppearing();
            }
            shown = now;
        }

        Screen Render()
        {
            var chain = new List<Page>();
            Collect(Top(Application.Current), chain, false);
            var menu = chain.OfType<MasterDetailPage>().FirstOrDefault(m => !m.IsPresented);
            var dialog = dialogs.FirstOrDefault();
            if (dialog != null)
            {
                dialog = new Dialog
                {
                    Title = dialog.Title,
                    Message = dialog.Message,
                    Buttons = dialog.Buttons.Select(b => Tuple.Create<string, Action>(b.Item1, () => { dialogs.RemoveAt(0); b.Item2(); })).ToList()
                };
            }
            return new Screen(chain, dialog, menu == null ? null : (Action)(() => menu.IsPresented = true));
        }

        /// <summary>
        /// Waits until the main thread is idle, no request is under way and the app's handlers
        /// have finished (or wait on a dialog), then reads out the screen. Work that never ends is
        /// given up after a second of quiet.
        /// </summary>
        void Settle()
        {
            var total = Stopwatch.StartNew();
            var quiet = Stopwatch.StartNew();
            while (total.Elapsed < TimeSpan.FromSeconds(20))
            {
                Thread.Sleep(10);
                if (!loop.IsIdle || HttpWatch.InFlight > 0)
                {
                    quiet.Restart();
                    continue;
                }
                var done = loop.Invoke(() => dialogs.Count > 0 || (loop.Operations == 0 && !shown.Any(p => p.IsBusy)));
                if ((done && quiet.ElapsedMilliseconds >= 30) || quiet.ElapsedMilliseconds >= 1000)
                {
                    break;
                }
            }
            screen = loop.Invoke(Render);
        }

        public void Dispose()
        {
            loop.Invoke(() =>
            {
                CrossMessaging.Current.PhoneDialer.Dialing -= Dialing;
                MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
                MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            });
            loop.Dispose();
        }
    }
}
