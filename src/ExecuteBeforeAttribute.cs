/*
 * Repeatable, inherited class attribute that records a target type and an order decrease, which
 * defaults to 10.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
public class ExecuteBeforeAttribute : Attribute
{
    public Type targetType;
    public int orderDecrease;

    public ExecuteBeforeAttribute(Type targetType)
    {
        this.targetType = targetType;
        this.orderDecrease = 10;
    }
}
