using UnityEngine;

public class MapData : MonoBehaviour {}
