/*
 * The game object and scene element behind one element's view.
 */
using BrateVo.Drama.ViewModels;
using UnityEngine;

namespace BrateVo.Drama.Views.Unity
{
    public interface IElementView
    {
        GameObject GameObject { get; }

        Element Element { get; }
    }
}
