/*
 * Chooses the template a sprite is built from; Mix picks among the others at random.
 */
namespace PixelRobots
{
    public enum PixelMaskType
    {
        RobotMask,
        SpinedRobotMask,
        SpaceShipMask,
        Mix
    }
}
