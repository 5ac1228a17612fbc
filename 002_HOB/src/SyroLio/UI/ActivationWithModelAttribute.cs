/*
 * Declares a marker attribute with no data, which MGComponentWithModel's Model setter refers to
 * when a null model is assigned.
 */
using System;

/// <summary>
/// Used to make the view's script must be enabled when assigning the model. And disable when they are not assigned.
/// </summary>

namespace SyroLio.UI
{
   public class ActivationWithModelAttribute : Attribute
    {
        public ActivationWithModelAttribute()
        {
          
        }
    }
}
