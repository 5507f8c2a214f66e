// Part of the stand-in CAD host: stands in for the host's building model (BStory, the building it belongs to).
#if BRIVELIN
namespace Brivelin.CyAEC.Model
#else
namespace Cad.CyCore
#endif
{
    /// <summary>A building: its name is in Props.ObjectName.</summary>
    [Serializable]
    public class BBuilding
    {
        private readonly BaseProperties props;

        public BBuilding(string name)
        {
            props = new BaseProperties(typeof(BBuilding), 0) { ObjectName = name ?? string.Empty };
        }

        public BaseProperties Props => props;
    }

    /// <summary>A story of a building: name (Props.ObjectName), floor level and building.</summary>
    [Serializable]
    public class BStory
    {
        private readonly BaseProperties props;
        private readonly BBuilding building;
        private double level;

        public BStory(BBuilding building, string name, double level)
        {
            this.building = building;
            this.level = level;
            props = new BaseProperties(typeof(BStory), 0) { ObjectName = name ?? string.Empty };
        }

        public BaseProperties Props => props;

        public BBuilding Building => building;

        /// <summary>The height of the story's floor (world z).</summary>
        public double Level
        {
            get => level;
            set => level = value;
        }
    }
}
