// The shortest host of the valreren adapter: it does the Node.js program's part through edge-js.
// node index.js [address]: lists the paired devices, connects to the address (else the first device),
// prints each position fix for a few seconds, then disconnects and exits.
const path = require('path');
const edge = require('edge-js');

const assemblyFile = path.join(__dirname, '..', 'valreren', 'bin', 'Debug', 'net48', 'valreren.dll');

function adapterMethod(methodName) {
  const method = edge.func({ assemblyFile, typeName: 'valreren.Adapter', methodName });
  return input => new Promise((resolve, reject) =>
    method(input, (error, result) => (error ? reject(error) : resolve(result))));
}

const getDevices = adapterMethod('getDevices');
const gnssConnect = adapterMethod('gnssConnect');
const gnssDisconnect = adapterMethod('gnssDisconnect');

async function main() {
  const devices = await getDevices(null);
  console.log('Paired devices:');
  devices.forEach(device => console.log(`  ${device.name}: ${device.value}`));

  const address = process.argv[2] || (devices.length > 0 ? devices[0].value : '');
  const update = (fix, callback) => {
    console.log('Position fix:', fix);
    callback(null, null);
  };
  console.log(await gnssConnect({ address, update }));

  await new Promise(resolve => setTimeout(resolve, 5000));
  console.log(await gnssDisconnect({}));
}

main().then(() => process.exit(0), error => {
  console.error(error);
  process.exit(1);
});
