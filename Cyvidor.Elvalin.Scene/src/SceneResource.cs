/*
 * Pairs a resource object with a loaded flag. Callers set both; nothing here keeps IsLoaded in
 * step with Resource.
 */
namespace Cyvidor.Elvalin.Scene
{
    public class SceneResource
    {
        private bool isLoaded;
        private object resource;

        public bool IsLoaded
        {
            get { return isLoaded; }
            set { isLoaded = value; }
        }

        public object Resource
        {
            get { return resource; }
            set { resource = value; }
        }

        public SceneResource() 
        {
        }
    }
}
