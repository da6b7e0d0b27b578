/*
 * An internal Google Earth element that adds nothing to the base element.
 */
using TorteDex.Maths;

namespace TorteDex.Gis.GoogleEarth
{
    class GePath : GeBaseElement
    {
    }
}
