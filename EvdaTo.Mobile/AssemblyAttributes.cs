/*
 * Declares four enums: AssertionConditionType is a plain list, while CollectionAccessType,
 * ImplicitUseTargetFlags and ImplicitUseKindFlags are [Flags] sets whose members combine bitwise.
 */
using System;

namespace EvdaTo.Mobile
{
    public enum AssertionConditionType
    {
        IS_TRUE,

        IS_FALSE,

        IS_NULL,

        IS_NOT_NULL,
    }

    [Flags]
    public enum CollectionAccessType
    {
        None = 0,

        Read = 1,

        ModifyExistingContent = 2,

        /// <summary>
        /// 6 sets the ModifyExistingContent bit (2) together with a 4 bit that has no name of its
        /// own here.
        /// </summary>
        UpdatedContent = 6
    }

    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary>
        /// Default equals 1, the value of Itself; C# allows an enum member to refer to a member
        /// declared after it.
        /// </summary>
        Default = Itself,

        Itself = 1,

        Members = 2,

        WithMembers = Itself | Members
    }

    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary>
        /// 1 | 2 | 4 gives 7, so Default leaves out InstantiatedNoFixedConstructorSignature (8).
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        Access = 1,

        Assign = 2,

        InstantiatedWithFixedConstructorSignature = 4,

        InstantiatedNoFixedConstructorSignature = 8
    }
}
