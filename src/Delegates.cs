/*
 * Each delegate is named after its parameter list; UnityEngine is imported only for the Vector3 in
 * VectorBoolDelegate.
 */
using UnityEngine;

// Delegate types for the events that the scripts raise.
public delegate void StandardDelegate();
public delegate void BoolDelegate(bool value);
public delegate void ByteDelegate(byte value);
public delegate void IntDelegate(int value);
public delegate void FloatDelegate(float value);
public delegate void stringDelegate(string value);
public delegate void VectorBoolDelegate(Vector3 vector, bool value);
public delegate void ByteByteDelegate(byte first, byte second);
public delegate void stringByteDelegate(string text, byte value);
