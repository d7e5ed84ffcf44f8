/*
 * Exposes the most recently awakened instance as cur, holding the notification canvas and button
 * references.
 */
using UnityEngine;

public class NoticeObj : MonoBehaviour {

public GameObject CanvasNotification;
public GameObject btnNotice;
public static NoticeObj cur;
void Awake(){
cur =this;
}

void Update () {
}
}
