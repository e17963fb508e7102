-- What the C# side calls when a request to the game's server ends. The game's own Lua layer is
-- not in the project, so each one logs what arrives.
NetWork = {}

function NetWork.OnHttpSuccees(api, text)
	print("NetWork.OnHttpSuccees", api, text)
end

function NetWork.OnHttpFail(api, code)
	print("NetWork.OnHttpFail", api, code)
end
