// Working replacement for the maker's shared library Pub_Class: its enums.
namespace Pub_Class
{
    public enum Enum_BillStatus
    {
        BillStatus_AddNew,
        BillStatus_Modify
    }

    public enum Enum_Color
    {
        hx_Black,
        hx_Write,
        hx_Yellow,
        hx_Red,
        hx_Blue,
        hx_Control,
        hx_Green
    }
}
