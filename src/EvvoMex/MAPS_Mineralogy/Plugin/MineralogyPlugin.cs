/*
 * Builds the plugin's Windsor container once and hands out its services through Resolve. Disposing
 * the plugin disposes the container and the instances it tracks.
 */
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using Fei.Applications.NanoMineral.Database;
using Maps.Common.OpenCV;
using Maps.Mineralogy.Plugin.Acquisition;

namespace Maps.Mineralogy.Plugin
{
    /// <summary>
    /// The plugin's start: a Windsor container of its services, with the Bruker and Nanomin simulations as those services.
    /// </summary>
    public class MineralogyPlugin : IDisposable
    {
        private readonly WindsorContainer container = new WindsorContainer();

        public MineralogyPlugin()
        {
            // The facility is needed for the AsFactory interfaces and for the Func<IBrukerService>
            // that BrukerConnectionService takes.
            container.AddFacility<TypedFactoryFacility>();
            // Types in the Acquisition namespace are transient, so each factory call makes a new
            // instance. Every other type, except the plugin itself and the Common namespaces, is a
            // singleton registered for its interfaces and its own type, which is what lets
            // Resolve<BSEImageSimulator> work.
            container.Register(
                Component.For<IOpenCV>().ImplementedBy<OpenCV>(),
                Component.For<IXRayDbContextFactoryFactory>().ImplementedBy<XRayDbContextFactoryFactory>(),
                Component.For<IBrukerDetectorPreparationFactory>().AsFactory(),
                Component.For<IXRayAcquisitionFactory>().AsFactory(),
                Component.For<IXRayAcquisitionProgressTrackerFactory>().AsFactory(),
                Component.For<IXRayProcessorFactory>().AsFactory(),
                Classes.FromAssemblyContaining<MineralogyPlugin>().InSameNamespaceAs<XRayProcessor>()
                    .WithServiceAllInterfaces().LifestyleTransient(),
                Classes.FromAssemblyContaining<MineralogyPlugin>()
                    .Where(type => type != typeof(MineralogyPlugin) && type.Namespace != typeof(XRayProcessor).Namespace
                        && !type.Namespace.StartsWith(typeof(MineralogyPluginSettings).Namespace))
                    .WithServiceAllInterfaces().WithServiceSelf().LifestyleSingleton());
        }

        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public void Dispose()
        {
            container.Dispose();
        }
    }
}
