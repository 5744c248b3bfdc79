/*
 * Button roles for paging, with NotDefined as the zero default.
 */
using UnityEngine;

public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next
}
