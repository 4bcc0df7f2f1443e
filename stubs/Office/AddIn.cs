// Stand-in for VSTO's add-in runtime (Microsoft.Office.Tools.Outlook), not the real Office
// assemblies: the add-in base class, its Factory, and AddInHost, which does what Outlook does when
// it loads an add-in: start it up, then create its ribbons (one Explorer ribbon, one compose
// ribbon per Inspector with that Inspector as Context) and raise their Load.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools.Outlook
{
    public class Factory
    {
        private readonly RibbonFactory ribbonFactory = new RibbonFactory();

        public RibbonFactory GetRibbonFactory()
        {
            return ribbonFactory;
        }
    }

    public class OutlookAddInBase
    {
        private readonly IServiceProvider serviceProvider;

        protected OutlookAddInBase(Factory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            this.serviceProvider = serviceProvider;
        }

        public event EventHandler Startup;

        protected T GetHostItem<T>(Type type, string cookie)
        {
            return (T)serviceProvider.GetService(type);
        }

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        internal void Start()
        {
            Initialize();
            FinishInitialization();
        }
    }

    /// <summary>Stand-in only: loads an add-in assembly into a stand-in Outlook Application.</summary>
    public class AddInHost : IServiceProvider
    {
        private readonly List<Type> composeRibbonTypes = new List<Type>();

        private AddInHost(Application application)
        {
            Application = application;
        }

        public static AddInHost Current { get; private set; }
        public Application Application { get; private set; }
        public OutlookAddInBase AddIn { get; private set; }
        /// <summary>Every loaded ribbon, the Explorer's first.</summary>
        public List<RibbonBase> Ribbons { get; } = new List<RibbonBase>();

        public RibbonBase ExplorerRibbon
        {
            get { return Ribbons.First(r => r.Context == null); }
        }

        public static AddInHost Load(Assembly addInAssembly, Application application)
        {
            var host = Current = new AddInHost(application);
            var factory = new Factory();
            var addInType = addInAssembly.GetTypes().First(t => typeof(OutlookAddInBase).IsAssignableFrom(t));
            host.AddIn = (OutlookAddInBase)Activator.CreateInstance(addInType, factory, host);
            host.AddIn.Start();
            application.Inspectors.NewInspector += host.LoadComposeRibbons;
            foreach (var type in addInAssembly.GetTypes().Where(t => typeof(RibbonBase).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var ribbon = (RibbonBase)Activator.CreateInstance(type);
                if (ribbon.RibbonType == "Microsoft.Outlook.Explorer")
                {
                    host.Ribbons.Add(ribbon);
                    ribbon.RaiseLoad();
                }
                else
                {
                    host.composeRibbonTypes.Add(type);
                }
            }
            return host;
        }

        /// <summary>The compose ribbons that were loaded for this Inspector.</summary>
        public List<RibbonBase> RibbonsOf(Inspector inspector)
        {
            return Ribbons.Where(r => r.Context == inspector).ToList();
        }

        private void LoadComposeRibbons(Inspector inspector)
        {
            foreach (var type in composeRibbonTypes)
            {
                var ribbon = (RibbonBase)Activator.CreateInstance(type);
                ribbon.Context = inspector;
                Ribbons.Add(ribbon);
                ribbon.RaiseLoad();
            }
        }

        object IServiceProvider.GetService(Type serviceType)
        {
            return serviceType == typeof(Application) ? Application : null;
        }
    }
}
