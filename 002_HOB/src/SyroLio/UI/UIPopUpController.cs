/*
 * Base of pop-up controllers; adds a settable SortingOrder to UIController.
 */
namespace SyroLio.UI
{
    public abstract class UIPopUpController : UIController
    {
        public int SortingOrder { get; set; }
    }
}
