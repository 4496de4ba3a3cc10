// Callback without arguments (popup buttons, fades).
public delegate void VoidDelegate();
