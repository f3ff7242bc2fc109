/*
 * Keeps the ContentManager given at construction; Load takes a file name and its body is empty.
 */
using Microsoft.Xna.Framework.Content;

namespace Cyvidor.Elvalin.Graphics
    {
    public class LevelLoader
        {
        ContentManager content;
        public LevelLoader (ContentManager content)
            {
            this.content = content;
            }
        public virtual void Load(string fileName)
            {

            }
        }
    }
