using Microsoft.Xna.Framework;
using Xunit;

namespace AcidRain.Tests
{
    public class CameraTests
    {
        [Fact]
        public void TransformShiftsByPositionThenOffsetsByOriginThenScales()
        {
            Camera camera = new Camera(null);
            camera.Position = new Vector2(100, 50);
            camera.Origin = new Vector2(640, 360);
            camera.scale = 2f;

            Matrix transform = camera.TransformMatrix(new GameTime());

            // The camera's position lands on the origin, scaled with everything else.
            Vector2 atPosition = Vector2.Transform(new Vector2(100, 50), transform);
            Assert.Equal(new Vector2(1280, 720), atPosition);
            // One world unit away moves two screen pixels at scale 2.
            Vector2 oneRight = Vector2.Transform(new Vector2(101, 50), transform);
            Assert.Equal(1282f, oneRight.X, 3);
        }
    }
}
