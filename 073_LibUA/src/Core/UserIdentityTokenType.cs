/*
 * Names two identity token kinds as unsigned 32-bit values with fixed, non-sequential numbers.
 */
using System;

namespace LibUA.Core;

public enum UserIdentityTokenType : UInt32
{
    Anonymous = 321,
    UserNameIdentityToken = 324
}
