using UnityEngine;

public class NPCReferencer : MonoBehaviour {}
