/*
 * Installs the statistics addon. It binds the statistics interface to one shared worker, registers
 * the worker's save data type, and supplies an initializer that prepares that worker.
 */
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Statistics.Logic;

namespace GalraLio.PowerMiners.Statistics
{
    public class StatisticsInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer
        {
            // A new initializer is returned on each get.
            get { return new Initializer(); }
        }
        
        public override string Name
        {
            get { return "PowerMiners.Statistics"; }
        }
        
        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();
            // As a singleton, the initializer and every indicator receive the same worker and read
            // the same counters.
            InjectionBinder.Bind<IGameStatistics>().To<GameStatisticsWorker>().ToSingleton();
            
            SaveInjector.Register<GameStatisticsData>();
        }
        
        private class Initializer : ILogicComponentInitializer
        {
            [Inject] public IGameStatistics GameStatistics { get; set; }
            
            /// <summary>
            /// Casts the interface back to LogicComponent to call Prepare, which relies on the
            /// binding above being GameStatisticsWorker.
            /// </summary>
            public void Prepare()
            {
                ((LogicComponent)GameStatistics).Prepare();
            }
        }
    }
}
