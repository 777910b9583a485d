/*
 * Declares houseCatMain as a SceneBase subclass with no members of its own.
 */
using UnityEngine;
public class houseCatMain : SceneBase {}
