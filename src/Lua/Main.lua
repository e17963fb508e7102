-- The Lua layer's entry: LuaClient runs this file, then calls Main().
require("VuforiaUtil")
require("NetWork")

function Main()
	print("Lua: Main started")
end
