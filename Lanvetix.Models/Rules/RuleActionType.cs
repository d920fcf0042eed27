/*
 * Enum of ten rule action kinds, implicitly numbered 0 to 9 in listed order.
 */
namespace Lanvetix.Models.Rules
{
    public enum RuleActionType
    {
        CheckOut,
        CreateNotification,
        CreateRoundingRecord,
        DismissNotification,
        SendExternalMessage,
        SetEntityLookUpField,
        SetFieldValue,
        UpdateAssignedRoom,
        UpdateRoomState,
        UpdateMilestone
    }
}
