/*
 * Serves settings to the shell from two sources: courses, destinations and employees come from the
 * shared settings service, and devices, queues, refund reasons and void reasons come from the
 * ordering settings service. The other kinds live in in-memory lists on each instance, and the
 * constructor fills them once through AddTemporarySettingsData after it has stored the injected
 * services. Lookups by id scan these lists for the first matching Id and return null when none
 * matches. The list getters return the lists themselves. Printing, scripting, site and theme
 * settings are built new on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorroza.Application;
using Dorroza.Ordering.Settings;
using Dorroza.Settings;
using Dorroza.Shell.TemporarySettings;

namespace Dorroza.Shell.Services.Settings
{
    public partial class SettingsService : ISettingsService
    {
        /// <summary>
        /// Set once in the constructor and never reassigned, so every delegating getter below uses
        /// the same ordering service for the life of this instance.
        /// </summary>
        private readonly IOrderingSettingsService OrderingSettingsService;
        /// <summary>
        /// Backs the course, destination and employee getters.
        /// </summary>
        private readonly ISharedSettingsService SharedSettingsService;
        /// <summary>
        /// Stored before AddTemporarySettingsData runs, along with the two settings services.
        /// </summary>
        private readonly IDeviceHost DeviceHost;

        // Temporary Settings
        private Dorroza.Shell.TemporarySettings.IdGenerator? _idGenerator = new();

        /// <summary>
        /// Each instance owns its own lists, created by these initializers before the constructor
        /// body runs. That is why AddTemporarySettingsData can add to them without null checks. Two
        /// SettingsService instances never share data.
        /// </summary>
        private List<Dorroza.Shell.TemporarySettings.ModifierCode> _modifierCodes = new();
        private List<Dorroza.Shell.TemporarySettings.ModifierGroup> _modifierGroups = new();
        private List<Dorroza.Shell.TemporarySettings.Screen> _screens = new();
        private List<Dorroza.Shell.TemporarySettings.Panel> _panels = new();
        private List<Dorroza.Shell.TemporarySettings.Discount> _discounts = new();
        private List<Dorroza.Shell.TemporarySettings.Item> _items = new();
        private List<Dorroza.Shell.TemporarySettings.ItemGroup> _itemGroups = new();
        private List<Dorroza.Shell.TemporarySettings.Area> _areas = new();
        private List<Dorroza.Shell.TemporarySettings.Job> _jobs = new();
        private List<Dorroza.Shell.TemporarySettings.CashDrawer> _cashDrawers = new();
        private List<Dorroza.Shell.TemporarySettings.Menu> _menus = new();
        private List<Dorroza.Shell.TemporarySettings.Plugin> _plugins = new();
        private List<Dorroza.Shell.TemporarySettings.Printer> _printers = new();
        private List<Dorroza.Shell.TemporarySettings.Rights> _rights = new();
        private List<Dorroza.Shell.TemporarySettings.Script> _scripts = new();
        private List<Dorroza.Shell.TemporarySettings.Surcharge> _surcharges = new();
        private List<Dorroza.Shell.TemporarySettings.Table> _tables = new();
        private List<Dorroza.Shell.TemporarySettings.Tender> _tenders = new();
        private int _buttonWidth = 180;
        private int _buttonHeight = 60;
        private int _buttonMargin = 4;
        private int _padding = 6;
        private string primaryColor = "#594ae2";
        private string errorColor = "#f44336";
        private string darkColor = "#424242";
        private string tertiaryColor = "#1ec8a5";
        private string infoColor = "#2196f3";

        /// <summary>
        /// Runs AddTemporarySettingsData only once, at construction. Data added to the lists later
        /// only appears because the getters return the same list objects.
        /// </summary>
        public SettingsService(IOrderingSettingsService orderingSettingsService, 
            ISharedSettingsService sharedSettingsService,
            IDeviceHost deviceHost
            )
        {
            // The three assignments come before AddTemporarySettingsData. Any population step that
            // reads these fields therefore sees them set instead of null, so moving the call above
            // them would change that.
            OrderingSettingsService = orderingSettingsService;
            SharedSettingsService = sharedSettingsService;
            DeviceHost = deviceHost;
            AddTemporarySettingsData();
        }
        /// <summary>
        /// Passes the id straight through, with no caching here. What comes back for an unknown id
        /// depends entirely on SharedSettingsService.
        /// </summary>
        public Dorroza.Settings.Site.Course GetCourse(Guid id)
        {
            return SharedSettingsService.GetCourse(id);
        }

        public IReadOnlyList<Dorroza.Settings.Site.Course> GetCourses()
        {
            return SharedSettingsService.GetCourses();
        }

        public Dorroza.Settings.Site.Destination GetDestination(Guid id)
        {
            return SharedSettingsService.GetDestination(id);
        }

        public IReadOnlyList<Dorroza.Settings.Site.Destination> GetDestinations()
        {
            return SharedSettingsService.GetDestinations();
        }

        /// <summary>
        /// Devices are keyed by a byte, not a Guid like the other lookups, so at most 256 distinct
        /// ids can be requested.
        /// </summary>
        public Dorroza.Ordering.Settings.Device GetDevice(byte id)
        {
            return OrderingSettingsService.GetDevice(id);
        }

        public Dorroza.Settings.Site.Employee GetEmployee(Guid id)
        {
            return SharedSettingsService.GetEmployee(id);
        }

        public IReadOnlyList<Dorroza.Settings.Site.Employee> GetEmployees()
        {
            return SharedSettingsService.GetEmployees();
        }

        /// <summary>
        /// Queues, refund reasons and void reasons all pass straight to OrderingSettingsService in
        /// the same way as GetDevice.
        /// </summary>
        public Dorroza.Ordering.Settings.Site.Queue GetQueue(Guid id)
        {
            return OrderingSettingsService.GetQueue(id);
        }

        public IReadOnlyList<Dorroza.Ordering.Settings.Site.Queue> GetQueues()
        {
            return OrderingSettingsService.GetQueues();
        }

        public Dorroza.Ordering.Settings.Site.RefundReason GetRefundReason(Guid id)
        {
            return OrderingSettingsService.GetRefundReason(id);
        }

        public IReadOnlyList<Dorroza.Ordering.Settings.Site.RefundReason> GetRefundReasons()
        {
            return OrderingSettingsService.GetRefundReasons();
        }

        public Dorroza.Ordering.Settings.Site.VoidReason GetVoidReason(Guid id)
        {
            return OrderingSettingsService.GetVoidReason(id);
        }

        public IReadOnlyList<Dorroza.Ordering.Settings.Site.VoidReason> GetVoidReasons()
        {
            return OrderingSettingsService.GetVoidReasons();
        }



        /// <summary>
        /// Returns a new PrintingSettings on every call. A caller that changes the returned object
        /// changes only its own copy, and the next call returns a fresh one.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.PrintingSettings GetPrintingSettings()
        {
            return new Dorroza.Shell.TemporarySettings.PrintingSettings();
        }
        /// <summary>
        /// Like GetPrintingSettings, this builds a new ScriptingSettings on each call and keeps no
        /// reference to it.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.ScriptingSettings GetScriptingSettings()
        {
            return new Dorroza.Shell.TemporarySettings.ScriptingSettings();
        }
        /// <summary>
        /// Also built new per call, so two calls never return the same object.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.SiteSettings GetSiteSettings()
        {
            return new Dorroza.Shell.TemporarySettings.SiteSettings();
        }
        /// <summary>
        /// A new Theme is created on each call and is not stored on this instance.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Theme GetTheme()
        {
            return new Dorroza.Shell.TemporarySettings.Theme();
        }
        /// <summary>
        /// This is a linear scan: Where filters on Id and FirstOrDefault takes the first hit. For
        /// example, with two discounts sharing one Id, the one earlier in _discounts wins. With no
        /// match or an empty list, the result is null.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Discount? GetDiscount(Guid id)
        {
            return _discounts.Where(i => i.Id == id).FirstOrDefault();
        }
        /// <summary>
        /// Returns the backing list itself, not a copy. The IReadOnlyList type only narrows what
        /// callers see, and any later change to _discounts shows through references obtained
        /// earlier.
        /// </summary>
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Discount> GetDiscounts()
        {
            return _discounts;
        }

        /// <summary>
        /// Same first-match scan as GetDiscount, over _jobs.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Job? GetJob(Guid id)
        {
            return _jobs.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Job> GetJobs()
        {
            return _jobs;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _modifierCodes.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.ModifierCode? GetModifierCode(Guid id)
        {
            return _modifierCodes.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.ModifierCode> GetModifierCodes()
        {
            return _modifierCodes;
        }

        public Dorroza.Shell.TemporarySettings.ModifierGroup? GetModifierGroup(Guid id)
        {
            return _modifierGroups.Where(i => i.Id == id).FirstOrDefault();
        }
        /// <summary>
        /// Unlike most getters here, this one returns the mutable List itself. Callers can add to
        /// or remove from the service's own modifier groups, and those changes affect every later
        /// lookup.
        /// </summary>
        public List<Dorroza.Shell.TemporarySettings.ModifierGroup> GetModifierGroups()
        {
            return _modifierGroups;
        }

        /// <summary>
        /// This overload and the parameterless GetRights below share a name and differ only in
        /// taking an id.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Rights? GetRights(Guid id)
        {
            return _rights.Where(i => i.Id == id).FirstOrDefault();
        }

        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Rights> GetRights()
        {
            return _rights;
        }

        /// <summary>
        /// Same scan as the other id lookups. A screen added to the list returned by GetScreens
        /// becomes findable here.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Screen? GetScreen(Guid id)
        {
            return _screens.Where(i => i.Id == id).FirstOrDefault();
        }
        /// <summary>
        /// Returns the mutable backing List, as GetModifierGroups does, so changes made by callers
        /// persist on this instance.
        /// </summary>
        public List<Dorroza.Shell.TemporarySettings.Screen> GetScreens()
        {
            return _screens;
        }

        /// <summary>
        /// Scans _panels with the same first-match rule and returns null when no panel has this id.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Panel? GetPanel(Guid id)
        {
            return _panels.Where(i => i.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Same first-match-or-null scan, over _areas.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Area? GetArea(Guid id)
        {
            return _areas.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Area> GetAreas()
        {
            return _areas;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _cashDrawers.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.CashDrawer? GetCashDrawer(Guid id)
        {
            return _cashDrawers.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.CashDrawer> GetCashDrawers()
        {
            return _cashDrawers;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _menus.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Menu? GetMenu(Guid id)
        {
            return _menus.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Menu> GetMenus()
        {
            return _menus;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _plugins.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Plugin? GetPlugin(Guid id)
        {
            return _plugins.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Plugin> GetPlugins()
        {
            return _plugins;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _printers.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Printer? GetPrinter(Guid id)
        {
            return _printers.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Printer> GetPrinters()
        {
            return _printers;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _scripts.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Script? GetScript(Guid id)
        {
            return _scripts.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Script> GetScripts()
        {
            return _scripts;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _surcharges.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Surcharge? GetSurcharge(Guid id)
        {
            return _surcharges.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Surcharge> GetSurcharges()
        {
            return _surcharges;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _tables.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Table? GetTable(Guid id)
        {
            return _tables.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Table> GetTables()
        {
            return _tables;
        }
        /// <summary>
        /// Same first-match-or-null scan, over _items.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Item? GetItem(Guid id)
        {
            return _items.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Item> GetItems()
        {
            return _items;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _itemGroups.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.ItemGroup? GetItemGroup(Guid id)
        {
            return _itemGroups.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.ItemGroup> GetItemGroups()
        {
            return _itemGroups;
        }

        /// <summary>
        /// Same first-match-or-null scan, over _tenders.
        /// </summary>
        public Dorroza.Shell.TemporarySettings.Tender? GetTender(Guid id)
        {
            return _tenders.Where(i => i.Id == id).FirstOrDefault();
        }
        public IReadOnlyList<Dorroza.Shell.TemporarySettings.Tender> GetTenders()
        {
            return _tenders;
        }

        /// <summary>
        /// Runs every population step in a fixed order, once per instance. A step that reads lists
        /// filled by an earlier step relies on this sequence, so reordering the calls can change
        /// what ends up in the lists.
        /// </summary>
        private void AddTemporarySettingsData()
        {
            AddDiscounts();
            AddItems();
            AddItemGroups();
            AddJobs();
            AddMenus();
            AddHardwarePlugins();
            AddModifierCodes();
            AddModifierGroups();
            AddRights();
            AddSurcharges();
            AddTables();
            AddTenders();
            AddAreas();
            AddScripts();
            // SyncOrderingSettingsServiceItems runs after every list step except AddScreens.
            // Items, item groups, menus and the rest are therefore already in place when it runs.
            SyncOrderingSettingsServiceItems();
            // AddScreens is the final step, so it runs after the sync and after all the other
            // lists have been filled.
            AddScreens();
        }

    }
}
