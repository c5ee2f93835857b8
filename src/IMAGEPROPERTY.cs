/*
 * Lists the image properties available: none or a luminance map.
 */
namespace TorriNia
{
    public enum IMAGEPROPERTY { NONE, LUMINANCEMAP };
}
