/*
 * Declares an empty class with no fields or methods.
 */
using UnityEngine;

namespace DentedPixel
{
    public class LeanDummy
    {

    }
}
