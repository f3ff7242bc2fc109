/*
 * Builds GPU geometry for water surfaces from a list of axis-aligned boxes. LoadGraphicsContent
 * stores the device and calls BuildGeometry, which emits one flat, textured quad per box at the
 * box's top height. It then uploads the vertices and 32-bit indices to new buffers, and the
 * properties expose those buffers and their counts for drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Cyvidor.Elvalin.Graphics
{
	public class Water
	{
		#region Fields

		VertexDeclaration vertexDeclaration;
		VertexBuffer vertexBuffer;
		IndexBuffer indexBuffer;

		// Number of vertices and number of triangles.
		int vertexCount;
		int primitiveCount;

		GraphicsDevice graphicsDevice;

		#endregion

		#region Properties

		public VertexDeclaration VertexDeclaration
		{
			get { return vertexDeclaration; }
		}

		public VertexBuffer VertexBuffer
		{
			get { return vertexBuffer; }
		}

		public IndexBuffer IndexBuffer
		{
			get { return indexBuffer; }
		}

		public int VertexCount
		{
			get { return vertexCount; }
		}

		public int PrimitiveCount
		{
			get { return primitiveCount; }
		}

		#endregion

		#region Constructors

		public Water()
		{
		}

		#endregion

		#region Public methods

		public void LoadGraphicsContent(List<BoundingBox> volumes, GraphicsDevice graphicsDevice)
		{
			this.graphicsDevice = graphicsDevice;

			BuildGeometry(volumes);
		}

		public void UnloadGraphicsContent(bool unloadAllContent, ContentManager content)
		{
		}

		public void Update(GameTime gameTime)
		{
		}

		public void Draw(GameTime gameTime)
		{
		}
		
		#endregion

		#region Private methods

		private void BuildGeometry(List<BoundingBox> volumes)
		{
			List<VertexPositionTexture> vertices = new List<VertexPositionTexture>(volumes.Count * 4);
			List<int> indices = new List<int>(volumes.Count * 6);

			int n = 0;
			foreach (BoundingBox boundingBox in volumes)
			{
				BoundingBox box = boundingBox;

				// Min and Max are each taken over both corners, so a box whose corners are given
				// in reverse order still yields the same quad at its higher Y.
				float maxHeight = MathHelper.Max(box.Min.Y, box.Max.Y);

				VertexPositionTexture v0 = new VertexPositionTexture();
				v0.Position = new Vector3(MathHelper.Min(box.Min.X, box.Max.X), maxHeight, MathHelper.Min(box.Min.Z, box.Max.Z));
				// Texture coordinates run from 0 to 1 across each quad, so a texture spans each
				// box exactly once whatever the box's size.
				v0.TextureCoordinate = new Vector2(0, 0);

				VertexPositionTexture v1 = new VertexPositionTexture();
				v1.Position = new Vector3(MathHelper.Max(box.Min.X, box.Max.X), maxHeight, MathHelper.Min(box.Min.Z, box.Max.Z));
				v1.TextureCoordinate = new Vector2(1, 0);

				VertexPositionTexture v2 = new VertexPositionTexture();
				v2.Position = new Vector3(MathHelper.Max(box.Min.X, box.Max.X), maxHeight, MathHelper.Max(box.Min.Z, box.Max.Z));
				v2.TextureCoordinate = new Vector2(1, 1);

				VertexPositionTexture v3 = new VertexPositionTexture();
				v3.Position = new Vector3(MathHelper.Min(box.Min.X, box.Max.X), maxHeight, MathHelper.Max(box.Min.Z, box.Max.Z));
				v3.TextureCoordinate = new Vector2(0, 1);

				vertices.Add(v0);
				vertices.Add(v1);
				vertices.Add(v2);
				vertices.Add(v3);

				// Each quad's indices are offset by four per box. For the second box (n = 1) they
				// are 4, 5, 6, 4, 6, 7, forming triangles v0-v1-v2 and v0-v2-v3.
				indices.Add(n * 4 + 0);
				indices.Add(n * 4 + 1);
				indices.Add(n * 4 + 2);
				indices.Add(n * 4 + 0);
				indices.Add(n * 4 + 2);
				indices.Add(n * 4 + 3);

				n++;
			}

			vertexDeclaration = new VertexDeclaration(graphicsDevice, VertexPositionTexture.VertexElements);
			
			vertexBuffer = new VertexBuffer(graphicsDevice, VertexPositionTexture.SizeInBytes * vertices.Count, BufferUsage.WriteOnly);
			vertexBuffer.SetData<VertexPositionTexture>(vertices.ToArray());
			vertexCount = vertices.Count;

			// The buffer is sized at four bytes per index to match IndexElementSize.ThirtyTwoBits
			// and the int data.
			indexBuffer = new IndexBuffer(graphicsDevice, 4 * indices.Count, BufferUsage.None, IndexElementSize.ThirtyTwoBits);
			indexBuffer.SetData<int>(indices.ToArray());
			// Two triangles come from each box, so three boxes give 12 vertices and 6 primitives.
			primitiveCount = indices.Count / 3;
		}

		#endregion
	}
}
