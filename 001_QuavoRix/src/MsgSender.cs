/*
 * Component that holds a public list of flags and a public list of message strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class MsgSender : MonoBehaviour
{
	public List<bool> worksInEditor = new List<bool>();
	public List<string> msgs = new List<string>();
}
