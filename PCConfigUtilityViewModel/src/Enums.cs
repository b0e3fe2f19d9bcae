/*
 * Declares two int-backed enums with fixed values, one for image kinds and one for button sets.
 */
namespace PCConfigUtilityViewModel
{
    public enum ImageType : int
    {
        Information = 0,
        Error = 1,
        Success = 2,
        Alert = 3
    }

    public enum ButtonsType : int
    {
        OK = 0,
        Cancel = 1,
        YesNo = 2,
        ContinueCancel = 3
    }
}
