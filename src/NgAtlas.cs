/*
 * Declares the NgAtlas class with no members and imports generic collections.
 */
using UnityEngine;
using System.Collections.Generic;	// List

public class NgAtlas
{

}
