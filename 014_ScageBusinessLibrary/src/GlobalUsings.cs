global using UnitsNet;
global using UnitsNet.Units;
