/*
 * Holds a content manager and graphics device for a level and loads level files through a
 * LevelLoader.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Cyvidor.Elvalin.Graphics
{
	public class Level
	{
		private ContentManager content;
		protected ContentManager Content 
		{
			get { return content; }
		}

		private GraphicsDevice graphicsDevice;
		protected GraphicsDevice GraphicsDevice 
		{
			get { return graphicsDevice; }
		}

		public Level(ContentManager content, GraphicsDevice graphicsDevice)
		{
			this.content = content;
			this.graphicsDevice = graphicsDevice;
		}

		public virtual void LoadLevel(string fileName)
		{
			// A new LevelLoader is built on each call, sharing this level's ContentManager.
			LevelLoader loader = new LevelLoader(content);
			loader.Load(fileName);
		}
	}
}
