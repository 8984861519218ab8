using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;

// Methods not written yet: each issue moves what it writes out of this file.
public partial class GameManager : MonoBehaviour, IButtonConfig, IEventConfig
{
}
