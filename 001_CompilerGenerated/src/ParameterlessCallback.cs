public delegate void ParameterlessCallback();
