// Stand-in for Spine.Skin (Spine runtime): a skin, known here by its name only.
namespace Spine
{
    public class Skin
    {
        private readonly string name;

        public Skin(string name)
        {
            this.name = name;
        }

        public string Name { get { return name; } }
    }
}
