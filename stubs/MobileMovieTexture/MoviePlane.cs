// Stand-in for the mobile movie texture plug-in's display plane (see DESIGN.md): shows nothing.
using UnityEngine;

public class MoviePlane : MonoBehaviour {
}
